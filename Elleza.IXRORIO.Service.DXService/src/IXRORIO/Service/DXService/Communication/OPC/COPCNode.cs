/*
 * Keeps a list of COPCNode wrappers that mirrors the base node's children collection, and carries
 * a free-form value map string. The constructor wraps the children already present and subscribes
 * to the children's change event. After that, Add events append new wrappers and Remove events
 * drop the wrappers whose Node matches the removed child. Other change actions leave the list as
 * it is.
 */
using Elleza.IXRORIO.Service.OPC;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;

namespace Elleza.IXRORIO.Service.DXService.Communication.OPC
{
    public class COPCNode : OPCBrowseNode
    {
        protected string m_valueMap;

        public string ValueMap
        {
            get { return m_valueMap; }
            set { m_valueMap = value; }
        }

        /// <summary>
        /// Runs alongside m_colChildren, but only Add and Remove events keep it in step.
        /// </summary>
        private List<COPCNode> m_colNotifiableChildren;

        public List<COPCNode> NotifiableChildren
        {
            get { return m_colNotifiableChildren; }
        }


        public COPCNode(IOPCBrowseItem p_oNode, string p_valueMap) : base(p_oNode)
        {
            m_valueMap = p_valueMap;
            m_colNotifiableChildren = new List<COPCNode>();
            m_colChildren.CollectionChanged += new NotifyCollectionChangedEventHandler(children_CollectionChanged);
            m_colChildren.ToList().ForEach(x => m_colNotifiableChildren.Add(COPCNode.FromBrowseNode(x)));

        }

        public COPCNode(IOPCBrowseItem p_oNode) : this(p_oNode, string.Empty)
        {
        }


        void children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (OPCBrowseNode child in e.NewItems)
                {
                    this.NotifiableChildren.Add(COPCNode.FromBrowseNode(child));
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // The loop works on a snapshot, because removing from m_colNotifiableChildren
                // while enumerating it would throw.
                COPCNode[] notifiableChildren = new COPCNode[m_colNotifiableChildren.Count];
                m_colNotifiableChildren.CopyTo(notifiableChildren, 0);
                foreach (OPCBrowseNode child in e.OldItems)
                {
                    notifiableChildren.ToList().ForEach(x =>
                    {
                        // Matching is by Node, so every wrapper sharing that node is removed, not
                        // only the first.
                        if (x.Node == child.Node)
                        {
                            m_colNotifiableChildren.Remove(x);
                        }
                    });
                }
            }
        }

        public static COPCNode FromBrowseNode(OPCBrowseNode p_oNode)
        {
            // The value map is not carried over, so the wrapper gets string.Empty from the
            // one-argument constructor.
            return new COPCNode(p_oNode.Node);
        }

        public static List<COPCNode> FromBrowseNodeList(IList<OPCBrowseNode> p_lstNodes)
        {
            List<COPCNode> lstRet = new List<COPCNode>();
            foreach (OPCBrowseNode node in p_lstNodes)
            {
                lstRet.Add(COPCNode.FromBrowseNode(node));
            }
            return lstRet;
        }

    }
}
