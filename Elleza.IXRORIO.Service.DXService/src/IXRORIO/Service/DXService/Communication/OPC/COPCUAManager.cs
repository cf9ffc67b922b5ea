/*
 * Connects to an OPC UA server through a broker object and answers variable requests by reading
 * the server nodes that the variable names are mapped to. Both constructors call Initialize, which
 * creates the broker and hooks certificate handling; LoadConnectionSettings fills an endpoint
 * dictionary that Open passes to a settings helper before connecting, and Close removes the
 * certificate handler and disconnects. RequestValue opens the connection, finds the variable's
 * mapping and reads the mapped node. When the mapping carries extended data, it builds a tree of
 * COPCNode objects from the node's attributes, expanding arrays and structured bodies by
 * reflection, and returns the node whose dotted value-map path equals that extended data. The
 * alarms variable instead reads two mapped alarm nodes and joins them into one separator-delimited
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using Opc.Ua;
using Elleza.DX.Common;
using Elleza.DX.Common.ExceptionHandling;
using Elleza.DX.Common.Logging;
using Elleza.DX.Common.WCF.DataContracts;
using Elleza.DX.Service.Communication;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Service.DXCommon;
using Elleza.IXRORIO.Service.DXService.Helpers;
using Elleza.IXRORIO.Service.OPC;
using Elleza.IXRORIO.Service.OPC.UA;

namespace Elleza.IXRORIO.Service.DXService.Communication.OPC
{
    /// <summary>
    /// Reads values from an OPC UA server for mapped variable names and does not support sending
    /// strings.
    /// </summary>
    public class COPCUAManager : ACommObjectManager
    {
		/// <summary>
		/// Set at the end of Dispose so that a second Dispose call returns without stopping or
		/// closing again.
		/// </summary>
		private bool m_bDisposed;
		/// <summary>
		/// Created once in Initialize and used for every connect, disconnect, node lookup and read
		/// in this class.
		/// </summary>
		private IOPCBroker m_oOPCBroker;
		/// <summary>
		/// Endpoint settings keyed by setting name, created on the first LoadConnectionSettings
		/// call; for a repeated key the first value loaded is kept.
		/// </summary>
		private Dictionary<String, String> m_dicEndpoint;
		/// <summary>
		/// Receives every certificate that the broker reports through its InvalidCertificate event.
		/// </summary>
		private CertificateHelper m_oCertificateHelper;

        #region Constructors (2) 

        /// <summary>
        /// Default Constructor for the OPC-UA Manager
        /// </summary>
        public COPCUAManager()
        {
			// The broker and the certificate helper exist only after Initialize, so every
			// constructor must call it before any other member is used.
			Initialize();

        }

        /// <summary>
        /// Create OPC-UA client.
        /// </summary>
        /// <param name="p_sCommandName"></param>
        /// <param name="p_sCommandGuid"></param>
        public COPCUAManager(String p_sCommandName, String p_sCommandGuid) : 
			base(p_sCommandName, p_sCommandGuid, 0)
        {			
			
			// Initialize reads m_sParentName and m_sParentGuid for the logger and the certificate
			// helper, so it runs after the base constructor.
			Initialize();
        }

        #endregion Constructors 

		#region propertys
		/// <summary>
		/// Tells the communication layer that this manager is the OPC UA provider.
		/// </summary>
		public override VPLCCommunicationProvider CommunicationProvider
		{
			get
			{
				return VPLCCommunicationProvider.OPCUA;
			}
		}

		/// <summary>
		/// OPCUAVariable also supplies the alarms, PHAlarm and HepaVOCAlarm names that the alarm
		/// methods below compare against.
		/// </summary>
		public override Type EnumType
		{
			get
			{
				return typeof(OPCUAVariable);
			}
		}

		/// <summary>
		/// Instance field initializers run before any constructor body, so this prefix is already
		/// set when Initialize passes it to CertificateHelper.
		/// </summary>
		private readonly string MANAGER_PREFIX = "OPC UA:"; 
		#endregion

        #region Methods (15) 

        /// <summary>
        /// Closes the OPC-UA connection.
        /// </summary>
        public override void Close()
        {
            // Whatever happens in the try block, the finally block leaves the state Closed, even
            // when Disconnect throws.
            try
            {				
                // When the state is already Closed, the broker is not touched, so calling Close
                // twice does only the bookkeeping.
                if (this.ConnectionState != VPLCCommunicationState.Closed)
                {					
					if (m_oOPCBroker != null)
					{
						m_oOPCBroker.InvalidCertificate -= new EventHandler<InvalidCertificateArgs>(onInvalidCertificate);
						m_oOPCBroker.Disconnect();
					}
				}
            }
            catch (Exception ex)
            {
                // HandleException decides whether the exception is rethrown; when it is, the
                // finally block still marks the connection as closed.
                if (ex.HandleException(m_sParentName, m_sParentGuid))
                    throw;
            }
            finally
            {
                this.ConnectionState = VPLCCommunicationState.Closed;
            }
        }

        /// <summary>
        /// Load the connection information from comm port definition into broker
        /// </summary>
        /// <param name="p_lstSettingsDict"></param>
        public override void LoadConnectionSettings(List<CStringDictionaryWDC> p_lstSettingsDict)
        {
            // Calls add to the existing dictionary rather than replacing it, so settings from
            // several calls accumulate.
            if (m_dicEndpoint == null)
            {
                m_dicEndpoint = new Dictionary<string, string>();
            }

            foreach (CStringDictionaryWDC item in p_lstSettingsDict)
            {
                // Null items and items with an empty key are skipped without an error.
                if ((item != null) && (string.IsNullOrEmpty(item.Key) == false))
                {
					try
					{
						// Dictionary.Add throws on a duplicate key, and the empty catch swallows
						// it, so loading "Port"="a" and then "Port"="b" leaves "a".
						m_dicEndpoint.Add(item.Key, item.Value);
					}
					catch
					{
						//Duplicate keys ignored....
					}
                }
            }
        }	
		
		/// <summary>
		/// Initializes connection to the OPC-UA server
		/// </summary>
		public override void Open()
		{
			try
			{
				// RequestValue calls Open on every request, so an open connection returns here
				// instead of reconnecting.
				if (this.ConnectionState == VPLCCommunicationState.Opened)
				{
					return;
				}

				// logs the client and server communications to .\logs\OPCTraceLogging.log
				Utils.SetTraceLog(@".\logs\OPCTraceLogging.log", false);

				// disconnect if event raised something else happened in meantime
				m_oOPCBroker.Disconnect();
				// The helper builds the endpoint from the loaded dictionary and the broker, and
				// reports whether a certificate it created matches the application URI.
				var receivedEndpointValue = OPCUASettingsHelper.LoadOPCConnectionSettings(m_dicEndpoint, m_oOPCBroker, out bool isCreatedCertMatchesApplicationURI,out X509Certificate2 generatedCertificate);
				
				
				// Only in the matching case are the endpoint and the application URI written back
				// as equipment settings, each saved by a separate call.
				if(isCreatedCertMatchesApplicationURI)
				{
					// As application uri is matching with generated certificate, save the OPC-UA endpoint settings
					OPCUASettingsHelper.SaveOPCUASettings(receivedEndpointValue,generatedCertificate,
												Provider, EquipmentCommunicationSettingNames.Endpoint, null, m_sParentName);

					OPCUASettingsHelper.SaveOPCUASettings(receivedEndpointValue,generatedCertificate,
													Provider, EquipmentCommunicationSettingNames.AppUri, null, m_sParentName);
						

				}
				// The state becomes Opened only after Connect returns, so a failing connect never
				// leaves the state as Opened.
				m_oOPCBroker.Connect(receivedEndpointValue, false, false);				
				ConnectionState = VPLCCommunicationState.Opened;
			}
			catch (Exception ex)
			{

				// Failures do not propagate to the caller; RequestValue reads ConnectionFail and
				// the Closed state to decide whether to read at all.
				ConnectionFail = true;
				ConnectionState = VPLCCommunicationState.Closed;

				// The formatted message is logged when there is one; otherwise the whole exception
				// object is logged.
				string strLog = ErrorHelper.GetMessageForException(ex);
				if (!string.IsNullOrEmpty(strLog))
				{
					DXLogger.Equipment(strLog, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);

				}
				else
				{
				DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);
			}
			}
		}

        /// <summary>
        /// Requests a value through the OPC-UA communication
        /// </summary>
        /// <param name="variable"></param>
        /// <param name="p_nTimeout"></param>
        /// <returns></returns>
        public override string RequestValue(CVPLCVariable variable, int p_nTimeout)
        {
			// Initialize sets KeepOpen to true, so by default the connection is reused; with
			// KeepOpen false each request closes and reopens it.
			if (!this.KeepOpen)
			{
				this.Close();
			}
			this.Open();

			// A non-empty result from this base-class check is returned as it is, and no OPC read
			// takes place.
			string strReturn = this.CheckConnectivityVariables(variable);

			var lotCode = string.Empty;
			if (string.IsNullOrEmpty(strReturn) && !this.ConnectionFail)
			{
				// strReturn is always empty inside this branch, so the connect-time names return
				// an empty string here.
				if (variable.VariableName.ToLower().Equals("connect_time") || variable.VariableName.ToLower().Equals("connected_time"))
				{
					// VARS: check connect time 
					return strReturn;
				}

				// The alarms variable needs no mapping entry of its own, because
				// GetFormattedAlarms looks up the PHAlarm and HepaVOCAlarm entries instead.
				if (IsAlarmsVariable(variable))
				{
					strReturn = this.GetFormattedAlarms(variable, m_lstMappings);
					if(string.IsNullOrEmpty(strReturn))
					{
						DXLogger.Equipment("OPCUA : The Variables have not been mapped for Alarms - " + variable.GetFormattedVariable(), this.m_sParentName, LogHelper.EquipmentAppenderType.Info, this.m_sParentGuid);
					}

					return strReturn;
				}

				string map = string.Empty;
				// Names are compared lower-cased, so "Temp" matches a key "TEMP", and the first
				// matching entry wins. Its ExtendedData becomes the path into the attribute tree.
				foreach (CStringDictionaryWDC mapItem in m_lstMappings)
				{
					if (mapItem.Key.ToLower().Equals(variable.VariableName.ToLower()))
					{
						map = mapItem.Value;
						lotCode = mapItem.ExtendedData;
						break;
					}
				}

				// An unmapped name is logged and the still-empty strReturn is returned.
				if (string.IsNullOrEmpty(map))
				{
					// var string might not be opc mapping
					DXLogger.Equipment("OPCUA Function not supported: " + variable.GetFormattedVariable(), this.m_sParentName, LogHelper.EquipmentAppenderType.Info, this.m_sParentGuid);
					return strReturn;
				}




				try
				{
					// FindNode is called before the read, so its display name and identifier are
					// available for the array case below.
					COPCNode treeNode = getTreeNodeFromNodeId(map);
					SortedDictionary<uint, DataValue> dicAttr;
					// The raw string from the read is the result unless the mapping has extended
					// data; the dictionary holds the read attributes keyed by attribute id.
					strReturn = m_oOPCBroker.ReadFromMapping(map, out dicAttr);

					// Only mappings with extended data build the attribute tree; the result is
					// then the Identifier of the matching tree node, or null when no path matches.
					if(!string.IsNullOrEmpty(lotCode))
					{
						// A display name containing "[" is treated as an array element; when no
						// Value attribute was read, one holding the node identifier is added so
						// the tree still gets a Value branch.
						if(treeNode.DisplayName.Contains("[") && !dicAttr.ContainsKey(Attributes.Value))
						{
							// For arrayed variables, dicAttr doesn't contain value   Identifier: "nnn[0]" hence adding
							dicAttr.Add(Attributes.Value, new DataValue() { Value = treeNode.Identifier });
						}
				
						List<COPCNode> p_nodes = populateAttributeData(treeNode, dicAttr);
						strReturn = getValueFromTree(p_nodes, lotCode);
					}
				}
				catch (Exception ex)
				{
					// The return value of HandleException is ignored here, so nothing is rethrown.
					// Marking the state Closed makes the next request's Open reconnect, and
					// strReturn keeps whatever was assigned before the failure.
					ex.HandleException(this.m_sParentName, this.m_sParentGuid);
					this.ConnectionState = VPLCCommunicationState.Closed;
				}
			}            
            return strReturn;
        }

		/// <summary>
		/// Builds a detached root node for a mapped node id, with a null value map, so attribute
		/// paths below it start at the bare attribute name.
		/// </summary>
		private COPCNode getTreeNodeFromNodeId(string p_nodeId)
		{
			var item = m_oOPCBroker.FindNode(p_nodeId);
			var browseItem = new OPCUABrowseItem()
			{
				DataType = item.NodeId.IdType.ToString(),
				DisplayName = item.DisplayName.Text,
				Identifier = item.NodeId.Identifier.ToString()
			};

			// With a null ValueMap, populateAttributeData builds child maps such as "Value" rather
			// than ".Value".
			var returnNode = new COPCNode(browseItem, null);

			return returnNode;
		}

		// Collections are used to encapsulate set of tabular data that come from an external source e.g. UA server
		// As semantic(meaning) of these values are not known, it is important to map meaningful text to these values which are passed to equipment as features
		// valueMap helps in this mapping(identity) and as an instance if we get an LotCode as ArrayName.Nodes[2].Description.Locale and Text then valueMap is the corresponding "Description.Locale.Text"
		private string getValueFromTree(IList<COPCNode> p_nodes, string p_valueMap)
		{
			// Depth-first search that compares ValueMap case-sensitively and returns the
			// Identifier of the first exact match, or null.
			String returnString = null;
			if (p_nodes != null)
			{
				if (String.IsNullOrEmpty(returnString))
				{
					foreach (COPCNode node in p_nodes)
					{

						if (node.ValueMap == p_valueMap)
						{
							returnString = node.Identifier;
							break;
						}
						else
						{
							// Only NotifiableChildren are descended into, so nodes that
							// addChildrenForDataType places in Children are never matched by this
							// search.
							if (node.NotifiableChildren != null && node.NotifiableChildren.Count > 0)
							{
								returnString = getValueFromTree(node.NotifiableChildren, p_valueMap);
							}
						}
						// A hit found in a subtree stops the loop; otherwise the search moves on
						// to the next sibling.
						if (!string.IsNullOrEmpty(returnString))
						{
							break;
						}
					}
				}


			}

			return returnString;
		}

		/// <summary>
		/// Makes one node per attribute with a non-empty value, mapped as parent map plus browse
		/// name. Under the root, the Value attribute becomes "Value" and DataType becomes
		/// "DataType".
		/// </summary>
		private List<COPCNode> populateAttributeData(COPCNode p_node, SortedDictionary<uint, DataValue> p_attributes)
		{
			List<COPCNode> returnCollection = new List<COPCNode>();
			foreach (KeyValuePair<uint, DataValue> attr in p_attributes)
			{
				string attrName = Attributes.GetBrowseName(attr.Key);
				string attrVal = attr.Value?.Value?.ToString();
				string newMap = p_node.ValueMap + (string.IsNullOrEmpty(p_node.ValueMap) ? "" : ".") + attrName;

				var browseItem = new OPCUABrowseItem();
				browseItem.DisplayName = attrName;
				browseItem.Identifier = attrVal;

				COPCNode newNode = new COPCNode(browseItem, newMap);

				if (!string.IsNullOrEmpty(attrVal))
				{
					returnCollection.Add(newNode);
					// NodeId and DataType attributes are expanded into node-id parts, Value gets
					// status, timestamp and value children, and other attributes stay leaves.
					switch (attr.Key)
					{
						case Attributes.NodeId:
						case Attributes.DataType:
							{
								addChildrenForDataType(p_node, newNode, attr);
								break;
							}
						case Attributes.Value:
							{
								addChildrenForValue(p_node, newNode, attr);
								break;
							}
						default:
							{
								break;
							}
					}
				}
			}
			
			return returnCollection;
		}

		private void addChildrenForDataType(COPCNode p_node, COPCNode p_attrNode, KeyValuePair<uint, DataValue> p_attr)
		{
			NodeId val = (NodeId)p_attr.Value?.Value;

			if (val != null)
			{
				// populate the others
				String parentMap = p_attrNode.ValueMap + (string.IsNullOrEmpty(p_attrNode.ValueMap) ? "" : ".");

				var browseItem1 = new OPCUABrowseItem();
				browseItem1.DisplayName = "NamespaceIndex";
				browseItem1.Identifier = val.NamespaceIndex.ToString();

				p_attrNode.Children.Add(new COPCNode(browseItem1, parentMap + "NamespaceIndex"));

				var browseItem2 = new OPCUABrowseItem();
				browseItem2.DisplayName = "IdentifierType";
				browseItem2.Identifier = val.IdType.ToString();

				p_attrNode.Children.Add(new COPCNode(browseItem2, parentMap + "IdentifierType"));

				var browseItem3 = new OPCUABrowseItem();
				browseItem3.DisplayName = "Identifier";
				browseItem3.Identifier = val.Identifier.ToString(); ;

				p_attrNode.Children.Add(new COPCNode(browseItem3, parentMap + "Identifier"));
			}
		}

		private void addChildrenForValue(COPCNode p_node, COPCNode p_attrNode, KeyValuePair<uint, DataValue> p_attr)
		{
			// A non-null result from GetAsArray is used as the element list; a null result means
			// the value is handled as a scalar.
			Array vals = CollectionHelper.GetAsArray(p_attr.Value?.Value);

			//Add Value
			string strVal = p_attr.Value?.Value?.ToString();

			var eoType = p_attr.Value?.Value?.GetType();

			ExtensionObject extenObj = p_attr.Value?.Value as ExtensionObject;

			if (extenObj != null)
			{
				var sunbodyVal = m_oOPCBroker.GetDisplayText(p_node);
			}

			var browseItem1 = new OPCUABrowseItem();
			browseItem1.DisplayName = "Value";
			// For arrays, the "[]" in the value's string form is replaced by the element count, so
			// a three-element int array shown as "System.Int32[]" becomes "System.Int32[3]".
			browseItem1.Identifier = (vals == null) ? strVal : strVal.Replace("[]", string.Format("[{0}]", vals.Length));

			// The value child is mapped by the node's display name, not by the attribute path, so
			// array elements below it get maps such as "Temp[0]".
			COPCNode childValNode = new COPCNode(browseItem1, p_node.DisplayName ?? "");

			//Add Notifiable Attributes

			if (p_attr.Value?.SourceTimestamp != null && p_attr.Value.SourceTimestamp != DateTime.MinValue)
			{
				// These children use fixed value maps without a parent prefix, so an extended-data
				// path of "SourceTimestamp" finds them directly; the time is formatted with
				// 12-hour hours, milliseconds and an AM/PM designator.
				p_attrNode.NotifiableChildren.Add(new COPCNode(new OPCUABrowseItem() { DisplayName = "SourceTimestamp", Identifier = p_attr.Value?.SourceTimestamp.ToString("M/d/yyyy h:mm:ss.fff tt") }, "SourceTimestamp"));
				p_attrNode.NotifiableChildren.Add(new COPCNode(new OPCUABrowseItem() { DisplayName = "SourcePicoseconds", Identifier = p_attr.Value?.SourcePicoseconds.ToString() }, "SourcePicoseconds"));
			}

			if (p_attr.Value?.ServerTimestamp != null && p_attr.Value.ServerTimestamp != DateTime.MinValue)
			{
				p_attrNode.NotifiableChildren.Add(new COPCNode(new OPCUABrowseItem() { DisplayName = "ServerTimestamp", Identifier = p_attr.Value?.ServerTimestamp.ToString("M/d/yyyy h:mm:ss.fff tt") }, "ServerTimestamp"));
				p_attrNode.NotifiableChildren.Add(new COPCNode(new OPCUABrowseItem() { DisplayName = "ServerPicoseconds", Identifier = p_attr.Value?.ServerPicoseconds.ToString() }, "ServerPicoseconds"));
			}

			// StatusCode is always added and comes before the Value child, so the search visits
			// the status and timestamps first.
			p_attrNode.NotifiableChildren.Add(new COPCNode(new OPCUABrowseItem() { DisplayName = "StatusCode", Identifier = p_attr.Value?.StatusCode.ToString() }, "StatusCode"));
			p_attrNode.NotifiableChildren.Add(childValNode);

			//Add children for Value

			if (vals != null && eoType.IsArray)
			{
				addChildrenForValueArray(p_node, childValNode, p_attr);
			}

			if (extenObj != null)
			{
				LoadAttributeTree(childValNode, extenObj.Body);
			}
		}

        private void addChildrenForValueArray(COPCNode p_node, COPCNode p_attrNode, KeyValuePair<uint, DataValue> p_attr)
        {
            // Each element is shown as "[i]". Its identifier is the broker's display text for
            // extension objects, then the body's type name, then the element's string form.
            Array vals = CollectionHelper.GetAsArray(p_attr.Value?.Value);

			for (int i = 0; i < vals.Length; i++)
			{
				object val = vals.GetValue(i);
				var valType = val == null ? null : val.GetType();
				ExtensionObject extenObj = vals.GetValue(i) as ExtensionObject;

				string valbodyVal = m_oOPCBroker.GetDisplayText(extenObj);
				string eobodyType = extenObj?.Body?.GetType()?.Name;

				// In array of values we would rather use semantic rather then the codes
				string displayName = $"[{i}]";
				// For a plain int element 7 at index 2 under a value child mapped "Temp", the node
				// is "[2]" with identifier "7" and map "Temp[2]".
				string idVal = extenObj != null && valbodyVal != null ? valbodyVal :
					(eobodyType != null ? eobodyType : vals.GetValue(i)?.ToString() ?? vals.GetValue(i)?.ToString());

				if(!p_node.NotifiableChildren.Any(x=> x.DisplayName.Equals(displayName)))
				{
					var browseItem = new OPCUABrowseItem();
					browseItem.DisplayName = displayName;
					browseItem.Identifier = idVal;

					var newMapping = new COPCNode(browseItem, p_attrNode.ValueMap + displayName);
				}

				// Elements whose "[i]" display name already exists under this value child are not
				// added again.
				if (!p_attrNode.NotifiableChildren.Any(x => x.DisplayName.Equals(displayName)))
				{
					var browseItem = new OPCUABrowseItem();
					browseItem.DisplayName = displayName;
					browseItem.Identifier = idVal;

					var childValNode = new COPCNode(browseItem, p_attrNode.ValueMap + displayName);

					p_attrNode.NotifiableChildren.Add(childValNode);

					//only add attributes for complex types...
					if (extenObj != null)
					{
						LoadAttributeTree(childValNode, extenObj.Body);
					}
				}
			}
        }

        #region OPCUAUtils

        /// <summary>
        /// Reflects over the public instance properties declared directly on the object's type that
        /// take no index and carry DataMemberAttribute. It adds leaves for primitives and strings
        /// and recurses into structured values and collections.
        /// </summary>
        public void LoadAttributeTree(COPCNode p_oAttributeNode, Object p_oObj)
        {
            //Using Properties rather than Fields (as their Names are OPC Friendly)

            Type t = p_oObj.GetType();
            Type varType;

            string strVal = null;
            var properties = t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);

            foreach (PropertyInfo prop in properties
                .Where(a => a.GetIndexParameters().Length == 0))
            {
                // A getter that throws surfaces here as a TargetInvocationException, which leaves
                // this method; in RequestValue that exception is caught and logged.
                prop.GetValue(p_oObj, null); // poor man's test if the data is valid
                string attributeName = null;

                //Filter for DataMembers ONLY
                foreach (Attribute at in prop.GetCustomAttributes(true))
                {
                    // Only the exact DataMemberAttribute type is matched. The name found only
                    // marks the property as included, because nodes are named with prop.Name.
                    if (at.GetType() == typeof(DataMemberAttribute))
                    {
                        attributeName = ((System.Runtime.Serialization.DataMemberAttribute)at).Name;
                        if (attributeName == null)
                            attributeName = prop.Name;

                        break;
                    }
                }

                if (attributeName != null)
                {
                    varType = prop.PropertyType;

                    // Properties whose type is not public are left out of the tree.
                    if (varType.IsPublic)
                    {
                        //Add to the tree 
                        if (varType.IsPrimitive || varType.Name == "String")
                        {
                            //May be multiple-dimension - just handle single-dimension for now
                            if (prop.GetIndexParameters().Length != 0)
                            {
                                int nIndex = 0;
                                while (true)
                                {
                                    try
                                    {
                                        strVal = prop.GetValue(p_oObj, new object[] { nIndex })?.ToString();

                                        nIndex = nIndex + 1;
                                    }
                                    catch (TargetInvocationException)
                                    {
                                        break;
                                    }
                                }
                            }
                            else
                            {
								//Integers etc - Get Value
								strVal = prop.GetValue(p_oObj)?.ToString();
							}

                            // A null primitive or string value adds no leaf.
                            if (strVal != null)
                            {
								var browseItem = new OPCUABrowseItem();
								browseItem.DisplayName = prop.Name;
								browseItem.Identifier = strVal;

								p_oAttributeNode.NotifiableChildren.Add(new COPCNode(browseItem, p_oAttributeNode.ValueMap + (string.IsNullOrEmpty(p_oAttributeNode.ValueMap)?"":".") + prop.Name));
							}                            
                        }
                        else
                        {
							// Properties named "Null" are skipped before their value is read.
							if(prop.Name == "Null")
							{
								continue;
							}

							//Must cater for anything as long as it is structured data...
							object propVal = prop.GetValue(p_oObj);
							if (propVal != null)
							{
								// Collections become a count node whose elements are expanded by
								// addChildrenForValueArray; other values become a node that is
								// expanded recursively.
								Array oArray = CollectionHelper.GetAsArray(propVal);

								// If its a collection then Add a node 
								if (oArray != null)
								{
									var browseItem = new OPCUABrowseItem();
									browseItem.DisplayName = prop.Name;
									browseItem.Identifier = $"{prop.Name}[{oArray.Length}]";

									// For parent map "Value" and property "Items" of type "Foo"
									// holding 4 elements, the node shows "Items[4]" with map
									// "Value.Items", and the elements get "Value.Items[0]" and so
									// on. No ".Items" is added when the property name equals the
									// declaring type name.
									var childValNode = new COPCNode(browseItem, p_oAttributeNode.ValueMap + (prop.Name != prop.DeclaringType.Name ? "." + prop.Name : string.Empty));
									p_oAttributeNode.NotifiableChildren.Add(childValNode);

									// Wrapping the collection in a DataValue lets the element
									// routine that handles attribute arrays be reused.
									var dataValue = new DataValue() { Value = propVal };
									var pair = new KeyValuePair<uint, DataValue>(Attributes.Value, dataValue);
									addChildrenForValueArray(p_oAttributeNode, childValNode, pair);
								}
								else
								{
									var browseItem = new OPCUABrowseItem();
									browseItem.DisplayName = prop.Name;
									browseItem.Identifier = propVal.ToString();

									var childValNode = new COPCNode(browseItem, p_oAttributeNode.ValueMap + (string.IsNullOrEmpty(p_oAttributeNode.ValueMap)?"":".") + prop.Name);

									p_oAttributeNode.NotifiableChildren.Add(childValNode);

									LoadAttributeTree(childValNode, propVal);
								}
							}
                        }
                    }
                }
            }
        }


		/// <summary>
		/// Compares the name case-insensitively with the alarms enum name; a null variable or an
		/// empty name gives false.
		/// </summary>
		public bool IsAlarmsVariable(CVPLCVariable p_variable)
		{
			var returnBool = false;

			if (p_variable == null || string.IsNullOrEmpty(p_variable.VariableName))
			{
				return returnBool;
			}

			returnBool = p_variable.VariableName.ToUpperInvariant().Equals(OPCUAVariable.alarms.ToString().ToUpperInvariant()) ;

			return returnBool;                    
		}

		/// <summary>
		/// Returns an empty string unless the variable is the alarms variable and mappings exist.
		/// It reads the PHAlarm and HepaVOCAlarm mapped nodes, matching keys case-insensitively,
		/// and reports a missing or empty reading as "NA".
		/// </summary>
		public string GetFormattedAlarms(CVPLCVariable p_variable, List<CStringDictionaryWDC> p_lstMappings)
		{
			var returnString = string.Empty;
			if (p_variable == null || string.IsNullOrEmpty(p_variable.VariableName))
			{
				return returnString;
			}

			if(p_lstMappings == null || p_lstMappings.Count == 0)
			{
				return returnString;
			}

			if(!p_variable.VariableName.ToUpperInvariant().Equals(OPCUAVariable.alarms.ToString().ToUpperInvariant()))
			{
				return returnString;
			}

			var assigned = false;
			var phValue = string.Empty;
			var tvpcValue = string.Empty;

			// If the mapping for the PH value is available, lets get the OPCUA status
			if (p_lstMappings.Exists(x => x.Key.ToUpperInvariant().Equals(OPCUAVariable.PHAlarm.ToString().ToUpperInvariant())))
			{
				assigned = true;
				var mapItem = p_lstMappings.Find(x => x.Key.ToUpperInvariant().Equals(OPCUAVariable.PHAlarm.ToString().ToUpperInvariant()));

				var map = mapItem.Value;

				// The read goes through the virtual wrapper, so a subclass can replace the broker
				// read.
				phValue = OPCBrokerReadFromMapping(map);
			}

			// If the mapping for the TVPC value is available, lets get the OPCUA status
			if (p_lstMappings.Exists(x => x.Key.ToUpperInvariant().Equals(OPCUAVariable.HepaVOCAlarm.ToString().ToUpperInvariant())))
			{
				assigned = true;
				var mapItem = p_lstMappings.Find(x => x.Key.ToUpperInvariant().Equals(OPCUAVariable.HepaVOCAlarm.ToString().ToUpperInvariant()));

				var map = mapItem.Value;

				tvpcValue = OPCBrokerReadFromMapping(map);
			}

			returnString = string.Empty;

			// When neither alarm mapping exists, the result stays empty, and RequestValue logs
			// that alarms are not mapped.
			if (assigned)
			{
				if (string.IsNullOrEmpty(phValue))
				{
					phValue = "NA";
				}

				if (string.IsNullOrEmpty(tvpcValue))
				{
					tvpcValue = "NA";
				}

				var strSeparator = Constants.FIELD_SEPARATOR.ToString();
				var strSeparator2 = Constants.RECORD_SEPARATOR.ToString();

				// With a PH reading "1" and no TVPC mapping, the result is "|'" + "1" + F + "NA" +
				// F + R + "'|", where F and R are the field and record separator constants.
				returnString = phValue + strSeparator + tvpcValue + strSeparator + strSeparator2;
				returnString = "|'" + returnString + "'|";
			}

			return returnString;
		}

		/// <summary>
		/// Returns only the string form of the read and discards the attribute dictionary.
		/// </summary>
		public virtual string OPCBrokerReadFromMapping(string p_sMapping)
		{
			SortedDictionary<uint, DataValue> dicValue;
			var returnString = m_oOPCBroker.ReadFromMapping(p_sMapping, out dicValue);
			return returnString;
		}	

		#endregion
		
		/// <summary>
		/// Not supported - will throw error.
		/// This method is used by DCIManager to send string to DCI Station. 
		/// As we are using Opc Host architecture there is no need for communication
		/// </summary>
		/// <param name="p_sStringToSend">String to send</param>
		public override void Send(string p_sStringToSend)
        {
			// close connection if it is still open
			this.Close();

			// Each call closes the connection first and then throws NotSupportedException.
			throw new NotSupportedException();			
        }

		/// <summary>
		/// Create the OPC broker and register the certificate handling
		/// </summary>
		public void Initialize()
		{
			// With KeepOpen true, RequestValue reuses an open connection instead of closing before
			// every read.
			KeepOpen = true;

			// get broker for current host
			// for now only OPC UA, consider for future to allow 
			// custom communication object classes to be instantiated from
			// broker
			Role = VPLCCommunicationProviderRole.Source;
			// The logger passed to the factory is null when the parent name is empty or no logger
			// is registered under it.
			m_oOPCBroker = OPCBrokerFactory.CreateOPCBroker(OPCType.UA, getEquipmentLogger(m_sParentName, LogHelper.EquipmentAppenderType.Info));

			//Implement the delegate method...
			m_oOPCBroker.InvalidCertificate += new EventHandler<InvalidCertificateArgs>(onInvalidCertificate);
			m_oCertificateHelper = new CertificateHelper(m_sParentName, m_sParentGuid, MANAGER_PREFIX);
		}

		/// <summary>
		/// Get the logger for equiment
		/// </summary>
		/// <param name="p_equipmentName">Equipment name</param>
		/// <param name="p_equipmentAppenderType">Equipment appender logger</param>
		/// <returns>The log4net logger</returns>
		private log4net.ILog getEquipmentLogger(String p_equipmentName, LogHelper.EquipmentAppenderType p_equipmentAppenderType)
		{
			// Looks the logger up by the name that LogManager derives from the equipment name and
			// appender type; when no match exists the result is null.
			log4net.ILog returnLogger = null;			
			if (string.IsNullOrEmpty(p_equipmentName) == false)
			{				
				var loggerName = DXLogger.LogManager.GetEquipmentLoggerName(p_equipmentName, p_equipmentAppenderType);
				if (DXLogger.LogManager.Loggers != null && DXLogger.LogManager.Loggers.Count > 0 &&
					DXLogger.LogManager.Loggers.ContainsKey(loggerName))
				{
					returnLogger = DXLogger.LogManager.Loggers[loggerName];
				}
			}

			return returnLogger;
		}

		/// <summary>
		/// Certificates that the broker reports as invalid are handed to the helper, which adds
		/// them to its trusted certificates when they are not yet present.
		/// </summary>
		private void onInvalidCertificate(object sender, InvalidCertificateArgs e)
		{
			//wrap it in a thread so that the service does not hang
			m_oCertificateHelper.AddTrustedCertificateIfNotExists(e.Certificate);
		}

        public override void LoadMappings(HashSet<CMapWDC> p_hsMaps)
        {
            // A null or empty set leaves the current mappings unchanged.
            if (p_hsMaps == null || p_hsMaps.Count == 0)
            { return; }
            foreach (CMapWDC cMap in p_hsMaps)
            {
                // Only the first map whose key equals the OPCUA mapping name exactly, case
                // included, replaces the mapping list; other maps are ignored.
                if (cMap.Key.Equals(Mappings.OPCUA.ToString()))
                {
                    m_lstMappings = cMap.MappingsList;
                    break;
                }
            }
        }

		/// <summary>
		/// Adds each mapping key to the base list unless that exact string is already present, so
		/// "Temp" and "TEMP" can both appear.
		/// </summary>
		protected override List<string> variableNamesForExpressions()
		{
			var varList = base.variableNamesForExpressions();

			foreach (var mapItem in MappingsList)
			{
				if (varList.Contains(mapItem.Key) == false)
				{
					varList.Add(mapItem.Key);
				}
			}

			return varList;
		}

		/// <summary>
		/// The cleanup runs in this order: stop, release events, then close. Any exception is
		/// logged rather than thrown, so the disposed flag and the base Dispose are still reached.
		/// </summary>
		protected override void Dispose(bool p_bDisposing)
		{
			if (m_bDisposed)
			{
				return;
			}

			if (p_bDisposing)
			{
				try
				{
					base.Stop();
					base.releaseEvents();
					this.Close();
				}
				catch (Exception ex)
				{
					DXLogger.Equipment(ex, m_sParentName, LogHelper.EquipmentAppenderType.Info, m_sParentGuid);
				}
			}

			m_bDisposed = true;
			base.Dispose(p_bDisposing);
		}

        #endregion
    }
}
