/*
 * Builds a bw!MFCA project, creates materials and transition outputs in one conversation, then
 * moves a material between MFCA groups and checks after each commit what the synchronizer changed.
 * Group finds a group by its fixed Guid through a read-only conversation. CreateMaterial gives
 * each material the type Emission and the one material-scope property, so any other type seen
 * later comes from the synchronizer. CreateOutput adds an output variable with a quantity to a
 * transition specification. The same material and variable instances are kept across
 * conversations, so the later assertions read the objects the synchronizer updated.
 */
using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.DomainModel;
using Ixvivex.Persistence;
using Vellalia.Umberto.Material;
using Vellalia.Umberto.MaterialFlowNetwork;
using Vellalia.Umberto.Project;
using Xunit;
using MaterialConstants = Vellalia.Umberto.Material.Constants;

namespace Vellalia.Umberto.Tests
{
    /// <summary>
    /// The bw!MFCA material synchronizer keeps a material's type, its direct emission
    /// property and its transition variables in step with its material group.
    /// </summary>
    public class MaterialSynchronizerTests
    {
        /// <summary>
        /// Id of the bw!MFCA edition's project builder, resolved through the store's activator.
        /// </summary>
        private const string BwMfcaProjectBuilderId = "vellalia.umbertoBwMfca.ui.internal.builders.bwMfcaProjectBuilder";

        [Fact]
        public void MaterialsFollowTheirGroupsTypeEmissionFlagAndLossAllocation()
        {
            string file = Path.Combine(TestPlatform.CreateTempFolder(), "bwmfca.db");
            using (Platform platform = TestPlatform.Start())
            {
                INHibernateStore store = TestPlatform.CreateStore(platform, file);
                store.ExecuteInNewConversation(c => store.Activator.GetInstanceBuilder<IProjectBuilder>(BwMfcaProjectBuilderId).BuildProject(true), "build");
                IMaterialGroup rawMaterials = Group(store, MaterialConstants.MfcaGroups.Id.RawMaterials);
                IMaterialGroup waste = Group(store, MaterialConstants.MfcaGroups.Id.Waste);
                IMaterialGroup emissions = Group(store, MaterialConstants.MfcaGroups.Id.Emissions);

                // Created with the wrong type: the synchronizer derives it from the group.
                IMaterial steel, scrap, loose;
                ITransitionStandardVariable steelOutput, scrapOutput;
                // Messages wait for the commit, as in a command's conversation.
                using (IConversation c = store.BeginConversation("create", true))
                {
                    steel = CreateMaterial(store, c, "steel", rawMaterials);
                    scrap = CreateMaterial(store, c, "scrap", waste);
                    loose = CreateMaterial(store, c, "loose", null);
                    var casting = store.Activator.CreateInstance<ITransitionSpecification>();
                    c.SaveInstance(casting);
                    steelOutput = CreateOutput(store, c, casting, steel, 3);
                    scrapOutput = CreateOutput(store, c, casting, scrap, 1);
                    // The queued messages reach the synchronizer only at this commit, so the
                    // assertions below hold only after it.
                    c.Commit();
                }
                Assert.Equal(MaterialType.Material, steel.MaterialType);
                // Steel sits in the raw materials group, so its type becomes Material and its one
                // property, the emission flag, is false.
                Assert.False(steel.Properties.Single().BooleanValue);
                // Without a group: the type and the emission flag stay as created.
                Assert.Equal(MaterialType.Emission, loose.MaterialType);
                Assert.False(loose.Properties.Single().BooleanValue);

                // Into the loss group: the losses bear the waste management costs.
                store.ExecuteInNewConversation(c => steel.Group = waste, "move to losses");
                // Steel (quantity 3) and scrap (quantity 1) are now both losses of the same
                // transition, so the waste management costs split by quantity: 3 / (3 + 1) = 0.75
                // and 1 / 4 = 0.25, compared to six decimals.
                Assert.Equal(0.75, steelOutput.WasteManagementExpenseAllocation, 6);
                Assert.Equal(0.25, scrapOutput.WasteManagementExpenseAllocation, 6);

                // Into the emissions group: an emission, and so are its variables.
                store.ExecuteInNewConversation(c => steel.Group = emissions, "move to emissions");
                Assert.Equal(MaterialType.Emission, steel.MaterialType);
                Assert.True(steel.Properties.Single().BooleanValue);
                // The output variable follows its material's type as well.
                Assert.Equal(MaterialType.Emission, steelOutput.MaterialType);
                platform.Resolve<IPersistenceService>().RemoveStore(store);
            }
        }

        private static IMaterialGroup Group(IDomainModelStore store, System.Guid guid)
        {
            // Single throws if no group or more than one group has the guid, so each fixed MFCA
            // group must exist exactly once after the build.
            return store.BeginOrReuseReadOnlyConversation().Query<IMaterialGroup>("from MaterialGroup").Single(g => g.Guid == guid);
        }

        private static IMaterial CreateMaterial(IDomainModelStore store, IConversation conversation, string name, IMaterialGroup group)
        {
            var material = store.Activator.CreateInstance<IMaterial>();
            material.Name = name;
            material.Group = group;
            // Every material starts as Emission; the assertions then show whether the group
            // overrides this.
            material.MaterialType = MaterialType.Emission;
            // Single requires exactly one property specification of material scope; this is the
            // flag the assertions read as BooleanValue.
            material.AddProperty(store.GetDomainRepository<IPropertySpecificationRepository>().AllForScope(MaterialPropertyScope.Material).Single());
            conversation.SaveInstance(material);
            return material;
        }

        private static ITransitionStandardVariable CreateOutput(IDomainModelStore store, IConversation conversation, ITransitionSpecification specification, IMaterial material, double quantity)
        {
            var variable = store.Activator.CreateInstance<ITransitionStandardVariable>();
            variable.Specification = specification;
            variable.Material = material;
            variable.IsOutput = true;
            variable.Quantity = quantity;
            // Both sides of the link are set, so the specification lists this output next to the
            // others.
            specification.Variables.Add(variable);
            conversation.SaveInstance(variable);
            return variable;
        }
    }
}
