/*
 * Builds a tree in which each CTreeNode wraps one ISerializedContainer payload, which may be null,
 * and owns a list of child nodes. Add wraps a payload in a new child and returns that child, so
 * deeper levels can be hung off it. Remove drops a direct child by comparing payloads, while
 * RemoveChild searches a whole subtree and matches leaves by Name, which is the payload's ToString
 * text. Copy duplicates the node structure but shares the payloads; DeepCopy also copies each
 * payload through its own Copy.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Elleza.IXRORIO.Core;
using Elleza.IXRORIO.Core.DataContracts.Tenants;
using Elleza.IXRORIO.Core.DataContracts.Generic;

namespace Elleza.IXRORIO.Core.DataContracts.Generic
{
    [KnownType(typeof(Elleza.IXRORIO.Core.DataContracts.Tenants.Plant))]
    [KnownType(typeof(Elleza.IXRORIO.Core.DataContracts.Tenants.EquipmentGroup))]
    [KnownType(typeof(Elleza.IXRORIO.Core.DataContracts.Tenants.ReportGroup))]
    [KnownType(typeof(Elleza.IXRORIO.Core.DataContracts.Tenants.Equipment))]
    public class CTreeNode : ISerializedContainer
    {
        private ISerializedContainer m_oNode;
        List<CTreeNode> m_lstChildren = new List<CTreeNode>();

        
        /// <summary>
        /// Name is computed from the payload and falls back to "EMPTY" when there is none. The
        /// setter discards any value, so CompareTo and RemoveChild always see the payload's text.
        /// </summary>
        public String Name
        {
            get
            {
                if (m_oNode != null)
                    return this.m_oNode.ToString();
                else
                    return "EMPTY";
            }

            set{}
        }
        
        public ISerializedContainer node
        {
            get{return m_oNode;}
            set{m_oNode = value;}
        }


        public bool IsLeaf { get; set; }
        
        public CTreeNode()
        {}

        
        /// <param name="p_oNode"></param>
        public CTreeNode(ISerializedContainer p_oNode)
        {
            this.m_oNode = p_oNode; 
        }

       
        /// <param name="p_oChild"></param>
        /// <returns></returns>
        public CTreeNode Add(ISerializedContainer p_oChild)
        {
            CTreeNode oNode = new CTreeNode(p_oChild);
            this.m_lstChildren.Add(oNode);

            return oNode;
        }
       
        /// <param name="p_oChild"></param>
        public void Remove(ISerializedContainer p_oChild)
        {
            // Only direct children are searched, each matched through the payload's own CompareTo,
            // and only the first match is removed.
            foreach (CTreeNode node in m_lstChildren)
            {
                // A child created without a payload has a null node here and is skipped.
                if (node.node != null && node.node.CompareTo(p_oChild) == 0)
                {
                    m_lstChildren.Remove(node);
                    // Leaving the loop right after the removal is required, since enumerating
                    // further over a list that has just changed would throw.
                    break;
                }
            }
        }

        
        public List<CTreeNode> Children
        {
            get { return m_lstChildren; }
            set { m_lstChildren = value; }
        }

        
        /// <returns></returns>
        public bool IsValid()
        {
            return true;     
        }

        
        /// <returns></returns>
        public IBaseContainer Copy()
        {
            // Every level gets its own node and child list, so adding or removing nodes in the
            // copy leaves this tree alone; the payload objects are shared. Use DeepCopy to copy
            // the payloads as well.
            CTreeNode oCopy = this.MemberwiseClone() as CTreeNode;
            if (m_lstChildren != null)
                oCopy.m_lstChildren = m_lstChildren.ConvertAll(oChild => oChild?.Copy() as CTreeNode);

            return oCopy;
        }

        
        public void Clear()
        {
            throw new NotImplementedException();
        }

        
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // Returns 0 when both nodes have the same Name and -1 otherwise, never a positive
            // value, so it serves only as an equality test. Two nodes without a payload both read
            // "EMPTY" and compare equal. An argument that is not a CTreeNode makes the cast throw.
            if (obj == null)
                return -1;

            CTreeNode op = (CTreeNode)obj;

            if (String.Compare(this.Name, op.Name) == 0)
                return 0;

            return -1;
        }


        /// <param name="p_oChild"></param>
        /// <param name="p_oChildren"></param>
        public void RemoveChild(CTreeNode p_oChild, List<CTreeNode> p_oChildren)
        {
            // Walks the given list depth first. Only nodes with no children are compared with
            // p_oChild and removed; a node with children is searched but is never removed itself.
            // A null entry ends the scan of that list. After a removal the loop leaves that list,
            // but outer levels go on with their remaining siblings, so one match per list can be
            // removed.
            foreach (CTreeNode p_oNode in p_oChildren)
            {
                if (p_oNode == null)
                    return;

                if (p_oNode.Children == null || p_oNode.Children.Count == 0)
                {
                    if (p_oNode.CompareTo(p_oChild) != 0)
                        continue;

                    p_oChildren.Remove(p_oNode);
                    break;
                }
                else
                    this.RemoveChild(p_oChild, p_oNode.Children);
            }
        }


        /// <returns></returns>
        public CTreeNode DeepCopy()
        {
            CTreeNode node = new CTreeNode();
            makeDeepCopy(node, this);

            return node;
        }


        /// <param name="p_oNodeTo"></param>
        /// <param name="p_oNodes"></param>
        private void makeDeepCopy(CTreeNode p_oNodeTo, CTreeNode p_oNodes)
        {
            // If a payload's Copy result is not an ISerializedContainer, the as cast leaves the
            // node without a payload.
            p_oNodeTo.node = p_oNodes.node != null ? p_oNodes.node.Copy() as ISerializedContainer : null;

            foreach (CTreeNode node in p_oNodes.Children)
            {
                CTreeNode nodeToAdd = new CTreeNode();
                nodeToAdd.node = node.node != null ? node.node.Copy() as ISerializedContainer : null;
                
                this.makeDeepCopy(nodeToAdd, node);

                p_oNodeTo.Children.Add(nodeToAdd);
            }           
        }
    }
}
