/*
 * Wraps browse items in a tree of nodes whose children sit in an ObservableCollection, so bound
 * views see each add and remove. Add returns the new child node so callers can keep building below
 * it. Display prints the tree to the console with dash indentation.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Elleza.IXRORIO.Service.OPC
{
    public class OPCBrowseNode
    {
        protected IOPCBrowseItem m_oNode;

        protected ObservableCollection<OPCBrowseNode> m_colChildren;

        public OPCBrowseNode(IOPCBrowseItem node)
        {
            m_oNode = node;
            m_colChildren = new ObservableCollection<OPCBrowseNode>();
        }

        public OPCBrowseNode Add(IOPCBrowseItem child)
        {
            var oBroseChild = new OPCBrowseNode(child);
            m_colChildren.Add(oBroseChild);
            return oBroseChild;
        }

        public void Remove(IOPCBrowseItem child)
        {
            // The children are copied to an array first, because removing from the collection
            // while enumerating it directly would throw.
            var arr = new OPCBrowseNode[m_colChildren.Count];
            m_colChildren.CopyTo(arr, 0);
            arr.ToList().ForEach(x =>
            {
                // Items are compared by reference, so every child that wraps this exact item is
                // removed and equal but distinct items stay.
                if(x.Node == child)
                    m_colChildren.Remove(x);
            });
        }

        public ObservableCollection<OPCBrowseNode> Children
            => m_colChildren;

        public IOPCBrowseItem Node
            => m_oNode;

        /// <summary>
        /// Returns the text "null" rather than a null reference when no item is wrapped.
        /// </summary>
        public string DisplayName => Node == null ? "null" : Node.ToString();

        public string Identifier => Node?.Identifier;

        public void Display(int indentation)
        {
            Console.WriteLine(new string('-', indentation) + "+ " +  Node?.ToString());
            foreach(var child in m_colChildren)
            {
                // A child that has children is printed two dashes deeper, with a "+", by a
                // recursive call. A leaf is printed one dash deeper without a "+". For example, at
                // indentation 0 a leaf prints as "- leaf" and a branch prints as "--+ branch".
                var childIndentation = indentation + 1;
                if(child.m_colChildren.Count > 0)
                    child.Display(++childIndentation);
                else
                    Console.WriteLine(new string('-',childIndentation) +" " + child.Node?.ToString());
            }
        }
    }
}
