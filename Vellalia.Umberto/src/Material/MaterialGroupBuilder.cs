/*
 * Registered as a domain instance builder under MaterialGroupBuilderId, it creates MaterialGroup
 * instances through the base BuildInstance and fills every field in one setup callback. The public
 * overloads differ only in how the Guid and group type are chosen and in the cost type flag.
 * Without a Guid, a new random one is made and the type is null. With a Guid, the type is looked
 * up in MaterialGroupGuidToGroupTypeMapper. With both, they are taken as given.
 */
using System;
using Ixvivex.DomainModel;
using Vellalia.Umberto.Project;

namespace Vellalia.Umberto.Material
{
    /// <summary>
    /// Builds the material and cost type groups of a project's group trees.
    /// </summary>
    [DomainInstanceBuilder(MaterialGroupBuilderId, BundleConstants.Bundles.Material, typeof(MaterialGroupBuilder), typeof(MaterialGroupBuilder))]
    public class MaterialGroupBuilder : DomainInstanceBuilder<IMaterialGroup>
    {
        public const string MaterialGroupBuilderId = BundleConstants.Bundles.Material + ".builders.materialGroupBuilder";

        #region Cost type groups

        public IMaterialGroup BuildCostTypeGroup(string name, string description, IMaterialGroup parent, IProject project, bool saveInstance)
        {
            return Build(name, description, parent, project, Guid.NewGuid(), null, true, saveInstance);
        }

        /// <summary>
        /// The group type is the one the mapper ties to the Guid, if any.
        /// </summary>
        public IMaterialGroup BuildCostTypeGroup(string name, string description, IMaterialGroup parent, IProject project, Guid guid, bool saveInstance)
        {
            // E.g. passing Constants.MfcaGroups.Id.Energy yields GroupType Energy; passing the
            // Waste Guid yields null, since the mapper has no entry for it.
            return Build(name, description, parent, project, guid, GetGroupType(guid), true, saveInstance);
        }

        public IMaterialGroup BuildCostTypeGroup(string name, string description, IMaterialGroup parent, IProject project, Guid guid, MfcaMaterialGroupType groupType, bool saveInstance)
        {
            // The given type is stored as is, even if the mapper ties the Guid to a different
            // type.
            return Build(name, description, parent, project, guid, groupType, true, saveInstance);
        }

        #endregion

        #region Material groups

        public IMaterialGroup BuildMaterialGroup(string name, string description, IMaterialGroup parent, IProject project, bool saveInstance)
        {
            return Build(name, description, parent, project, Guid.NewGuid(), null, false, saveInstance);
        }

        public IMaterialGroup BuildMaterialGroup(string name, string description, IMaterialGroup parent, IProject project, Guid guid, bool saveInstance)
        {
            return Build(name, description, parent, project, guid, GetGroupType(guid), false, saveInstance);
        }

        public IMaterialGroup BuildMaterialGroup(string name, string description, IMaterialGroup parent, IProject project, Guid guid, MfcaMaterialGroupType groupType, bool saveInstance)
        {
            return Build(name, description, parent, project, guid, groupType, false, saveInstance);
        }

        #endregion

        /// <summary>
        /// Turns the mapper's try pattern into a nullable value that is null when the Guid has no
        /// entry.
        /// </summary>
        private static MfcaMaterialGroupType? GetGroupType(Guid guid)
        {
            MfcaMaterialGroupType groupType;
            if (MaterialGroupGuidToGroupTypeMapper.TryGetGroupType(guid, out groupType))
                return groupType;
            return null;
        }

        private IMaterialGroup Build(string name, string description, IMaterialGroup parent, IProject project, Guid guid,
            MfcaMaterialGroupType? groupType, bool isCostTypeGroup, bool saveInstance)
        {
            // The callback casts the new instance to MaterialGroup to reach the internal setters.
            // Name and Description go through their event-raising setters, while the others write
            // directly. Parent and project are stored as given and may be null, as for a root
            // group.
            return BuildInstance(saveInstance, (group, save) =>
                {
                    var materialGroup = (MaterialGroup)group;
                    materialGroup.Guid = guid;
                    materialGroup.Name = name;
                    materialGroup.Description = description;
                    materialGroup.Parent = parent;
                    materialGroup.Project = project;
                    materialGroup.GroupType = groupType;
                    materialGroup.IsCostTypeGroup = isCostTypeGroup;
                });
        }
    }
}
