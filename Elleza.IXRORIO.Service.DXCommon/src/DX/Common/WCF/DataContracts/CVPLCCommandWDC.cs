/*
 * Describes a command made of expressions and communication objects, sent over WCF as arrays but
 * worked on through live lists. Startup, State, Name, GUID and EquipmentID are not declared here
 * and come through AGroupCompositeWDC. Copy brings all of them, plus PollRate and both lists, into
 * this instance, and IsDifferent compares the same set of values. Validate checks the
 * configuration in a fixed order and throws an Exception naming the command at the first broken
 * rule. The last of its steps, validateCommunications, rejects clashing targets and sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Elleza.DX.Common.WCF.DataContracts
{    
    [DataContract()]
    public class CVPLCCommandWDC : AGroupCompositeWDC
    {
        #region Class Members
        /// <summary>
        /// Initialised here so instances built with new have non-null lists. The array setters
        /// re-create the lists when null, since DataContractSerializer does not run field
        /// initialisers when it deserialises.
        /// </summary>
        private List<CCommObjectWDC> m_lstCommObjects = new List<CCommObjectWDC>();
        private List<CExpressionWDC> m_lstExpressions = new List<CExpressionWDC>();
        #endregion

        #region Properties
        /// <summary>
        /// This is the live list: adding to it changes what CommunicationObjects will serialise. It
        /// is not a data member itself.
        /// </summary>
        public List<CCommObjectWDC> CommObjectList
        {
            get { return m_lstCommObjects; }
        }

        public List<CExpressionWDC> ExpressionList
        {
            get { return m_lstExpressions; }
        }

        /// <summary>
        /// The getter returns a new array on each call. The setter clears the list and refills it
        /// from the value, and a null value leaves the list empty.
        /// </summary>
        [DataMember]
        public CCommObjectWDC[] CommunicationObjects
        {
            get { return m_lstCommObjects.ToArray(); }
            set 
            {
                if( m_lstCommObjects == null )
                    m_lstCommObjects = new List<CCommObjectWDC>();

                m_lstCommObjects.Clear();
  
                if( value != null ) 
                {
                    foreach (CCommObjectWDC i in value)
                        m_lstCommObjects.Add(i);
                }

            }
        }

        [DataMember]
        public CExpressionWDC[] Expressions
        {
            get { return m_lstExpressions.ToArray(); }
            set 
            {
                if (m_lstExpressions == null)
                    m_lstExpressions = new List<CExpressionWDC>();

                m_lstExpressions.Clear();

                if (value != null)
                {
                    foreach (CExpressionWDC i in value)
                        m_lstExpressions.Add(i);
                }
            }
        }

        [DataMember]
        public int PollRate
        {
            get;
            set;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Does nothing when the argument is null or not a CVPLCCommandWDC. Each expression is
        /// replaced by the result of CExpressionWDC.Copy, and each communication object by a new
        /// CCommObjectWDC filled through its Copy.
        /// </summary>
        public override void Copy(AGroupCompositeWDC p_oCommandWDC)
        {
            if (p_oCommandWDC == null)
                return;

            CVPLCCommandWDC oCommand = p_oCommandWDC as CVPLCCommandWDC;
            if(oCommand == null)
                return;

            this.Startup = oCommand.Startup;
            this.State = oCommand.State;
            this.PollRate = oCommand.PollRate;
            this.Name = oCommand.Name;
            this.GUID = oCommand.GUID;
            this.EquipmentID = oCommand.EquipmentID;
            // Clearing first makes the copy replace the existing expressions instead of adding to
            // them.
            this.ExpressionList.Clear();
            foreach (CExpressionWDC i in oCommand.ExpressionList)
            {
                CExpressionWDC oExp = CExpressionWDC.Copy(i);
                this.ExpressionList.Add(oExp);
            }
            this.CommObjectList.Clear();

            foreach (CCommObjectWDC i in oCommand.CommObjectList)
            {
                CCommObjectWDC oCommObject = new CCommObjectWDC();
                oCommObject.Copy(i);
                this.CommObjectList.Add(oCommObject);
            }
        }

        /// <summary>
        /// Scalar fields are checked first (strings ignoring case), then the list counts; the lists
        /// are compared element by element only when all of these match. A null argument counts as
        /// different.
        /// </summary>
        public bool IsDifferent(CVPLCCommandWDC p_oCommandWDC)
        {
            if (p_oCommandWDC == null)
                return true;

            if( this.Startup != p_oCommandWDC.Startup)
                return true;

            if (this.State!= p_oCommandWDC.State)
                return true;

            if (this.PollRate != p_oCommandWDC.PollRate)
                return true;

            if (!this.Name.ToLower().Equals(p_oCommandWDC.Name.ToLower()))
                return true;

            if (!this.GUID.ToLower().Equals(p_oCommandWDC.GUID.ToLower()))
                return true;

            if (!this.EquipmentID.ToLower().Equals(p_oCommandWDC.EquipmentID.ToLower()))
                return true;

            if (this.ExpressionList.Count != p_oCommandWDC.ExpressionList.Count)
                return true;

            if (this.CommObjectList.Count != p_oCommandWDC.CommObjectList.Count)
                return true;

            // b starts true, so empty lists give no difference. For each of the other command's
            // expressions, b turns true only when some expression here is not IsDifferent from it,
            // and the first expression without a match ends the search. Example: other [x, y]
            // against this [x, z]: x matches, y finds nothing, b is false, and the method returns
            // true.
            bool b = true;
            foreach (CExpressionWDC i in p_oCommandWDC.ExpressionList)
            {
                b = false;
                foreach (CExpressionWDC j in this.ExpressionList)
                {
                    if (!j.IsDifferent(i))
                    {
                        b = true;
                        break;
                    }                        
                }
                if (!b)
                    break;
            }            

            if (!b)
                return true;

            // Communication objects are matched the same way. The result is true exactly when some
            // object of the other command has no equal here.
            b = true;
            foreach (CCommObjectWDC i in p_oCommandWDC.CommObjectList)
            {
                b = false;
                foreach (CCommObjectWDC j in this.CommObjectList)
                {
                    if (!j.IsDifferent(i))
                    {
                        b = true;
                        break;
                    }    
                }
                if (!b)
                    break;
            }
                        
            return !b;
        }

        /// <summary>
        /// Rules in order: Name and EquipmentID must be set and Startup must not be NONE. There
        /// must be at least one expression unless a DCI communication object exists, and at least
        /// one communication object. At least one Target role and one Source role are needed. Then
        /// each expression checks its providers, and finally validateCommunications runs.
        /// </summary>
        public override void Validate()
        {
            if (String.IsNullOrEmpty(this.Name))
                throw new Exception(String.Format("Name is not defined for the command '{0}'", this.Name));

            if (String.IsNullOrEmpty(this.EquipmentID))
                throw new Exception(String.Format("Equipment ID is not defined for the command '{0}'", this.Name));

            if (this.Startup == VPLCStartupType.NONE)
                throw new Exception(String.Format("Startup type is not defined for the command '{0}'", this.Name));


            // A command with no expressions passes here only if it has a DCI object. With no
            // communication objects at all it fails here with the expression message, not the
            // later one.
            if (ExpressionList.Count == 0)
            {
                if (CommObjectList.Count == 0 || !CommObjectList.Any(x => x.Provider == VPLCCommunicationProvider.DCI))
                {
                    throw new Exception(String.Format("No expressions have been defined for the command '{0}'", this.Name));
                }
            }

            if (CommObjectList.Count == 0)
                throw new Exception(String.Format("No communication targets or sources have been defined for the command '{0}'", this.Name));

            bool bTarget = false;
            bool bSource = false;
            // Roles other than Target or Source play no part in this check.
            foreach (CCommObjectWDC oCommObj in CommObjectList)
            {
                if (oCommObj.ProviderRole == VPLCCommunicationProviderRole.Target)
                    bTarget = true;
                else if (oCommObj.ProviderRole == VPLCCommunicationProviderRole.Source)
                    bSource = true;
            }

            if (!bTarget)
                throw new Exception(String.Format("A communication target has not been defined for the command '{0}'", this.Name));

            if (!bSource)
                throw new Exception(String.Format("A communication source has not been defined for the command '{0}'", this.Name));

            // Each expression is checked against the full communication list and is given the
            // command name.
            foreach (CExpressionWDC oExp in ExpressionList)
                oExp.ValidateProviders(CommObjectList, this.Name);            

            validateCommunications();
        }

        /// <summary>
        /// Looks at every ordered pair of objects for which objTester.Equals(objCompare) is false,
        /// so a clash is met from both sides, but the first one found throws. Two Targets with the
        /// same Provider always fail. Two Sources with the same Provider fail when
        /// validateSourceName returns true.
        /// </summary>
        private void validateCommunications()
        {
            foreach (CCommObjectWDC objTester in CommObjectList)
            {
                foreach (CCommObjectWDC objCompare in CommObjectList)
                {
                    if (!objTester.Equals(objCompare))
                    {
                        if (objTester.Provider == objCompare.Provider)
                        {
                            if (objTester.ProviderRole == VPLCCommunicationProviderRole.Target && objCompare.ProviderRole == VPLCCommunicationProviderRole.Target)
                            {
                                throw new Exception(String.Format("Two or more '{0}' targets are not allowed for the command '{1}' ", CCommonUtil.GetCommProviderDisplay(objTester.Provider), this.Name));
                            }
                            else if (objTester.ProviderRole == VPLCCommunicationProviderRole.Source && objCompare.ProviderRole == VPLCCommunicationProviderRole.Source)
                            {                              
                                // For any provider other than ListenerTCP, validateSourceName
                                // returns true here, so two same-provider sources are rejected.
                                // For ListenerTCP sources the outcome depends on their source
                                // names.
                                if (validateSourceName(objTester, objCompare))
                                {
                                    string sErrorMsg = "";
                                    // Only ListenerTCP gets the message that mentions name or
                                    // port.
                                    switch (objTester.Provider)
                                    {
                                        case VPLCCommunicationProvider.ListenerTCP:
                                            sErrorMsg = "Two or more '{0}' sources are not allowed with same name or port for the command '{1}' ";
                                            break;                                      
                                        default:
                                            sErrorMsg = "Two or more '{0}' sources are not allowed for the command '{1}' ";
                                            break;
                                    }

                                    throw new Exception(String.Format(sErrorMsg, CCommonUtil.GetCommProviderDisplay(objTester.Provider), this.Name));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true, meaning a clash, for a null argument, when neither object is a Source, or
        /// when neither provider is in lstCommProviders. Otherwise it compares the two
        /// GetSourceName results case-sensitively. Example: two ListenerTCP sources named "A" and
        /// "a" give false and pass validation.
        /// </summary>
        private bool validateSourceName(CCommObjectWDC p_oCommObjA, CCommObjectWDC p_oCommObjB)
        {
            bool bSameName = true;
            // Only providers in this list are told apart by source name; it holds just
            // ListenerTCP.
            List<VPLCCommunicationProvider> lstCommProviders = new List<VPLCCommunicationProvider>()
            {
                 VPLCCommunicationProvider.ListenerTCP
            };

            if (p_oCommObjA == null || p_oCommObjB == null)
                return bSameName;

            if (p_oCommObjA.ProviderRole != VPLCCommunicationProviderRole.Source && p_oCommObjB.ProviderRole != VPLCCommunicationProviderRole.Source)
                return bSameName;

            if (!lstCommProviders.Contains(p_oCommObjA.Provider) && !lstCommProviders.Contains(p_oCommObjB.Provider))
            {
                return bSameName;
            }

            string sA = p_oCommObjA.GetSourceName();            
            string sB = p_oCommObjB.GetSourceName();

            bSameName = sA.Equals(sB);

            return bSameName;
        }
        #endregion
    }    
}
