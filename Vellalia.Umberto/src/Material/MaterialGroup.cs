/*
 * A persisted node of a material or cost type group tree. Name and Description raise change
 * events. Guid, Parent, Project, GroupType and IsCostTypeGroup have internal setters that
 * MaterialGroupBuilder fills when it builds the group. IsEmissionGroup and IsMaterialLossGroup are
 * worked out on each read by walking up the Parent chain, so a subgroup takes the role of an
 * ancestor without storing it.
 */
using System;
using System.ComponentModel;
using Ixvivex.DomainModel;
using Ixvivex.DomainModel.Default;
using Vellalia.Umberto.Project;

namespace Vellalia.Umberto.Material
{
    [DomainType(BundleConstants.DomainTypes.MaterialGroup, BundleConstants.Bundles.Material, typeof(IMaterialGroup), typeof(MaterialGroup), Name = "Material Group")]
    public class MaterialGroup : UndoableDomainBase, IMaterialGroup
    {
        private Guid m_Guid;
        private string m_Name;
        private string m_Description;
        private IMaterialGroup m_Parent;
        private IProject m_Project;
        /// <summary>
        /// Null when the group was built without a type and its Guid has no entry in
        /// MaterialGroupGuidToGroupTypeMapper.
        /// </summary>
        private MfcaMaterialGroupType? m_GroupType;
        private bool m_IsCostTypeGroup;

        public Guid Guid
        {
            get { return m_Guid; }
            internal set { m_Guid = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        public string Name
        {
            get { return m_Name; }
            set
            {
                RaisePropertyChanging("Name", m_Name, value);
                string oldValue = m_Name;
                m_Name = value;
                RaisePropertyChanged("Name", oldValue, value);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        public string Description
        {
            get { return m_Description; }
            set
            {
                RaisePropertyChanging("Description", m_Description, value);
                string oldValue = m_Description;
                m_Description = value;
                RaisePropertyChanged("Description", oldValue, value);
            }
        }

        public IMaterialGroup Parent
        {
            get { return m_Parent; }
            internal set { m_Parent = value; }
        }

        public IProject Project
        {
            get { return m_Project; }
            internal set { m_Project = value; }
        }

        public MfcaMaterialGroupType? GroupType
        {
            get { return m_GroupType; }
            internal set { m_GroupType = value; }
        }

        public bool IsCostTypeGroup
        {
            get { return m_IsCostTypeGroup; }
            internal set { m_IsCostTypeGroup = value; }
        }

        public bool IsEmissionGroup
        {
            // Checks this group's own type first, then asks the parent, and so on up to the root
            // whose Parent is null; e.g. Waste under the material losses group has no type of its
            // own, yet IsMaterialLossGroup is true through its parent.
            get { return m_GroupType == MfcaMaterialGroupType.Emission || (m_Parent != null && m_Parent.IsEmissionGroup); }
        }

        public bool IsMaterialLossGroup
        {
            get { return m_GroupType == MfcaMaterialGroupType.MaterialLosses || (m_Parent != null && m_Parent.IsMaterialLossGroup); }
        }
    }
}
