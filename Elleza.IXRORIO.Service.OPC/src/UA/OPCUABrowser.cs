using System.Collections.Generic;
using System.Linq;
using log4net;
using Opc.Ua;
using Opc.Ua.Client;

namespace Elleza.IXRORIO.Service.OPC.UA
{
    public class OPCUABrowser : AUserNotification, IOPCBrowser
    {
        public OPCUABrowser(ILog p_oLogger) : base(p_oLogger)
        {
        }

        /// <summary>
        /// The Objects folder with its children; BrowseNode fetches the levels below on demand.
        /// </summary>
        public OPCBrowseNode Browse(Session p_oSession)
        {
            var oRoot = new OPCBrowseNode(toBrowseItem(p_oSession.ReadNode(ObjectIds.ObjectsFolder)));
            BrowseNode(p_oSession, oRoot);

            return oRoot;
        }

        /// <summary>
        /// Returns the children of the tree node and adds those it does not hold yet beneath it.
        /// </summary>
        public List<IOPCBrowseItem> BrowseNode(Session p_oSession, OPCBrowseNode p_oTreeNode)
        {
            var lstItems = p_oSession.Browse(NodeId.Parse(p_oTreeNode.Identifier)).Select(toBrowseItem).ToList();

            foreach(var oItem in lstItems.Where(x => !p_oTreeNode.Children.Any(c => c.Identifier == x.Identifier)))
                p_oTreeNode.Add(oItem);

            return lstItems;
        }

        /// <summary>
        /// Only the children that are objects; variables and methods are left out.
        /// </summary>
        public List<ObjectNode> BrowseNode(Session p_oSession, ObjectNode p_oNode)
            => p_oSession.Browse(p_oNode.NodeId).OfType<ObjectNode>().ToList();

        private static IOPCBrowseItem toBrowseItem(Node p_oNode)
            => new OPCUABrowseItem
            {
                Identifier = p_oNode.NodeId.ToString(),
                DataType = p_oNode.NodeClass.ToString(),
                DisplayName = p_oNode.DisplayName?.Text
            };
    }
}
