using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Persistence;
using Vellalia.Umberto.Material;
using Vellalia.Umberto.Project;
using Xunit;

namespace Vellalia.Umberto.Tests
{
    /// <summary>
    /// Job 1: each edition's "new project database" command, run through the command service as
    /// the workbench's menu runs it.
    /// </summary>
    public class NewProjectDatabaseTests
    {
        [Theory]
        [InlineData("Vellalia.Umberto.EfficiencyPlus.ui.internal.commands.newEfficiencyPlusProjectDatabaseCommand", "plant (EfficiencyPlus)", false)]
        [InlineData("Vellalia.Umberto.LCAPlus.ui.internal.commands.newLCAPlusProjectDatabaseCommand", "plant (LCAPlus)", true)]
        [InlineData("vellalia.umbertoBwMfca.ui.internal.commands.newBwMfcaProjectDatabaseCommand", "plant (bw!MFCA)", false)]
        public void CreatesTheDatabaseBuildsTheProjectWithItsMfcaGroupsAndOpensItsFirstModel(string commandId, string projectName, bool noPhaseFrame)
        {
            string file = Path.Combine(TestPlatform.CreateTempFolder(), "plant.fdb");
            OpenModelCommand.OpenedModels.Clear();
            InsertPhaseFrameCommand.Runs = 0;
            // The commands take the selection service and the dialogs of the UI's services.
            using (Platform platform = TestPlatform.Start("Ixvivex.UI.Internal"))
            {
                IStatus status = platform.Resolve<ICommandService>().GetCommand(commandId).Execute(
                    CommandExecutionArguments.CreateWithMultipleParameterArguments(null, new IParameter[]
                        {
                            new Parameter("databaseFileName", file), new Parameter("NoPhaseFrameInNewModel", noPhaseFrame)
                        }));

                Assert.True(status.Succeeded, status.Message);
                INHibernateStore store = Assert.Single(platform.Resolve<IPersistenceService>().Stores);
                Assert.Equal(file, store.FileName);
                IProject project = platform.Resolve<IProjectLifecycleSupport>().ActiveProject;
                Assert.Equal(projectName, project.Name);
                Assert.Equal(new object[] { project.Models[0] }, OpenModelCommand.OpenedModels);
                Assert.Equal(noPhaseFrame ? 0 : 1, InsertPhaseFrameCommand.Runs);

                // The MFCA tree as stored: the loss subgroups below the material losses group.
                var groups = store.BeginOrReuseReadOnlyConversation().Query<IMaterialGroup>("from MaterialGroup");
                IMaterialGroup waste = groups.Single(g => g.Guid == Material.Constants.MfcaGroups.Id.Waste);
                Assert.Equal(Material.Constants.MfcaGroups.Id.MaterialLoss, waste.Parent.Guid);
                Assert.True(waste.IsMaterialLossGroup);
                Assert.True(groups.Single(g => g.Guid == Material.Constants.MfcaGroups.Id.Emissions).IsEmissionGroup);
                Assert.Equal(3, groups.Count(g => g.IsCostTypeGroup && g.Parent != null));
                platform.Resolve<IPersistenceService>().RemoveStore(store);
            }
        }
    }
}
