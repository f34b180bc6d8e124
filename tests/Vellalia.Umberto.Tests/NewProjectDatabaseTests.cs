using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Persistence;
using Ixvivex.UI.Workbench;
using Vellalia.Umberto.Material;
using Vellalia.Umberto.NetEditor.UI;
using Vellalia.Umberto.Project;
using Xunit;

namespace Vellalia.Umberto.Tests
{
    /// <summary>
    /// Each edition's "new project database" command, run through the command service as
    /// the workbench's menu runs it; the project's first model opens in the net editor's view
    /// (the program's stand-in), which gets the phase frame unless the arguments say otherwise.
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
            TestWorkbench.RunClosingStores(window =>
                {
                    IStatus status = TestWorkbench.Get<ICommandService>().GetCommand(commandId).Execute(
                        CommandExecutionArguments.CreateWithMultipleParameterArguments(null, new IParameter[]
                            {
                                new Parameter("databaseFileName", file), new Parameter("NoPhaseFrameInNewModel", noPhaseFrame)
                            }));

                    Assert.True(status.Succeeded, status.Message);
                    INHibernateStore store = Assert.Single(TestWorkbench.Get<IPersistenceService>().Stores);
                    Assert.Equal(file, store.FileName);
                    IProject project = TestWorkbench.Get<IProjectLifecycleSupport>().ActiveProject;
                    Assert.Equal(projectName, project.Name);

                    // The model's view is the selected part, titled with the model's name.
                    var part = (IViewPart)TestWorkbench.Get<IPageService>().SelectedPart;
                    Assert.Equal(project.Models[0].Name, part.Name);
                    Assert.Same(project.Models[0], ((ModelView)part.View).Model);
                    Assert.Equal(!noPhaseFrame, ((ModelView)part.View).HasPhaseFrame);

                    // The MFCA tree as stored: the loss subgroups below the material losses group.
                    var groups = store.BeginOrReuseReadOnlyConversation().Query<IMaterialGroup>("from MaterialGroup");
                    IMaterialGroup waste = groups.Single(g => g.Guid == Material.Constants.MfcaGroups.Id.Waste);
                    Assert.Equal(Material.Constants.MfcaGroups.Id.MaterialLoss, waste.Parent.Guid);
                    Assert.True(waste.IsMaterialLossGroup);
                    Assert.True(groups.Single(g => g.Guid == Material.Constants.MfcaGroups.Id.Emissions).IsEmissionGroup);
                    Assert.Equal(3, groups.Count(g => g.IsCostTypeGroup && g.Parent != null));
                    TestWorkbench.Get<IPageService>().ClosePart(part);
                });
        }
    }
}
