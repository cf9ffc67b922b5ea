/*
 * Describes a group that nests commands and further groups, forming a tree sent over WCF as arrays
 * and worked on through CommandList and GroupList. Copy rebuilds the whole subtree by recursion,
 * while CopyNoLists copies only the scalar fields. Validate walks the tree and validates each
 * command in it. IsDifferent compares the fields and then the children, recursing through its own
 * IsDifferent for subgroups and CVPLCCommandWDC.IsDifferent for commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Elleza.DX.Common.WCF.DataContracts
{    
    [DataContract()]
    public class CVPLCGroupWDC : AGroupCompositeWDC
    {
        #region Class Members
        List<AGroupCompositeWDC>  m_lstComposite = new List<AGroupCompositeWDC>();
        private List<CVPLCCommandWDC> m_lstCommands = new List<CVPLCCommandWDC>();
        private List<CVPLCGroupWDC> m_lstGroups = new List<CVPLCGroupWDC>();
        #endregion

        #region Properties 
        public List<CVPLCCommandWDC> CommandList  
        {
            get { return m_lstCommands; }
        }

        public List<CVPLCGroupWDC> GroupList
        {
            get { return m_lstGroups; }
        }

        /// <summary>
        /// The getter returns a new array. The setter clears the list and refills it from the
        /// value, leaving it empty for null. The null check re-creates the list because the
        /// serializer skips field initialisers.
        /// </summary>
        [DataMember]
        public CVPLCCommandWDC[] CommandComponents
        {
            get
            {
                return m_lstCommands.ToArray();
            }
            set
            {
                if (m_lstCommands == null)
                    m_lstCommands = new List<CVPLCCommandWDC>();

                m_lstCommands.Clear();

                if (value != null)
                {
                    foreach (CVPLCCommandWDC i in value)
                        m_lstCommands.Add(i);
                }
            }
        }

        /// <summary>
        /// Works the same way as CommandComponents, but for the child groups.
        /// </summary>
        [DataMember]
        public CVPLCGroupWDC[] GroupComponents
        {
            get { return m_lstGroups.ToArray(); }
            set
            {
                if (m_lstGroups == null)
                    m_lstGroups = new List<CVPLCGroupWDC>();

                m_lstGroups.Clear();

                if (value != null)
                {
                    foreach (CVPLCGroupWDC i in value)
                        m_lstGroups.Add(i);
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Copies Startup, State, Name, EquipmentID and GUID only, leaving this group's child lists
        /// unchanged; a null argument is ignored.
        /// </summary>
        public void CopyNoLists(CVPLCGroupWDC p_oGroupWDC)
        {
            if (p_oGroupWDC == null)
                return;

            this.Startup = p_oGroupWDC.Startup;
            this.State = p_oGroupWDC.State;
            this.Name = p_oGroupWDC.Name;            
            this.EquipmentID = p_oGroupWDC.EquipmentID;
            this.GUID = p_oGroupWDC.GUID;
        }

        /// <summary>
        /// Ignores null or non-group arguments. Child groups become new CVPLCGroupWDC instances
        /// filled by a recursive Copy, and commands become new CVPLCCommandWDC instances, so this
        /// tree gets its own node objects. The recursion goes as deep as the source's nesting.
        /// </summary>
        public override void Copy(AGroupCompositeWDC p_oGroupWDC)
        {
            if (p_oGroupWDC == null)
                return;

            CVPLCGroupWDC oGroup = p_oGroupWDC as CVPLCGroupWDC;
            if (oGroup == null)
                return;

            this.Startup = oGroup.Startup;
            this.State = oGroup.State;
            this.Name = oGroup.Name;           
            this.EquipmentID = oGroup.EquipmentID;
            this.GUID = oGroup.GUID;
            this.GroupList.Clear();
            
            foreach (CVPLCGroupWDC i in oGroup.GroupList)
            {
                CVPLCGroupWDC oGroupClone = new CVPLCGroupWDC();
                oGroupClone.Copy(i);

                this.GroupList.Add(oGroupClone);
            }

            this.CommandList.Clear();

            foreach (CVPLCCommandWDC i in oGroup.CommandList)
            {
                CVPLCCommandWDC oCommand = new CVPLCCommandWDC();
                oCommand.Copy(i);
                this.CommandList.Add(oCommand);
            }
        }
        /// <summary>
        /// Validates this group's commands before its subgroups, depth-first. The first failing
        /// command anywhere in the tree throws and stops the walk, and the group's own fields are
        /// never checked.
        /// </summary>
        public override void Validate()
        {
            foreach (CVPLCCommandWDC c in CommandList)
            {
                c.Validate();
            }

            foreach (CVPLCGroupWDC g in GroupList)
            {
                g.Validate();
            }               
        }

        /// <summary>
        /// Fields are compared first (strings ignoring case), then the child counts. After that,
        /// each child of the other group must have an equal match here, groups before commands.
        /// Recursion into subgroups makes this a comparison of the whole tree; a null argument
        /// counts as different.
        /// </summary>
        public bool IsDifferent(CVPLCGroupWDC p_oGroupWDC)
        {
            if (p_oGroupWDC == null)
                return true;

            if (this.Startup != p_oGroupWDC.Startup)
                return true;

            if (this.State != p_oGroupWDC.State)
                return true;

            if (!this.Name.ToLower().Equals(p_oGroupWDC.Name.ToLower()))
                return true;

            if (!this.EquipmentID.ToLower().Equals(p_oGroupWDC.EquipmentID.ToLower()))
                return true;

            if (!this.GUID.ToLower().Equals(p_oGroupWDC.GUID.ToLower()))
                            return true;

            if (this.GroupList.Count != p_oGroupWDC.GroupList.Count)
                return true;

            if (this.CommandList.Count != p_oGroupWDC.CommandList.Count)
                return true;

            // b starts true, so empty lists pass. Example: other groups [g1, g2] against this [g1,
            // g3] leave g2 unmatched, so b is false and the method returns true before any command
            // is checked.
            bool b = true;
            foreach (CVPLCGroupWDC i in p_oGroupWDC.GroupList)
            {
                b = false;
                foreach (CVPLCGroupWDC j in this.GroupList)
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

            b = true;
            foreach (CVPLCCommandWDC i in p_oGroupWDC.CommandList)
            {
                b = false;
                foreach (CVPLCCommandWDC j in this.CommandList)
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
        #endregion
    }
}
