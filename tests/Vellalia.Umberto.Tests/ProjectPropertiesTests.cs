using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.DomainModel;
using Ixvivex.Persistence;
using Vellalia.Umberto.Project;
using Xunit;

namespace Vellalia.Umberto.Tests
{
    /// <summary>
    /// The project of a project database as the navigator labels it and as the property editor
    /// edits it: through the property descriptors the property grid asks for.
    /// </summary>
    public class ProjectPropertiesTests
    {
        [Fact]
        public void TheProjectAndTheCollectionOfItsDomainTypeAreLabelledWithTheirNames()
        {
            Run((platform, store, project) =>
                {
                    Assert.Equal("plant (EfficiencyPlus)", platform.Resolve<ILabelDecoratorService>().GetName(project));
                    // The property editor's info rows: the id behind its sign.
                    Assert.Equal("#1", ((Project.Project)project).Info);
                    Assert.Equal("Project #1", ((Project.Project)project).TypedInfo);
                    // The navigator's collection of a domain type takes the name of its configuration.
                    Assert.Equal("Project", store.Activator.DomainTypes.Single(type => type.Id == "vellalia.umberto.project.project").ToString());
                });
        }

        [Fact]
        public void APropertyEditedThroughThePropertyGridsDescriptorsIsKeptInTheDatabase()
        {
            Run((platform, store, project) =>
                {
                    Rename(project, "renamed");
                    Assert.Equal("renamed", store.ExecuteSqlScalar("SELECT name FROM PROJECT"));
                });
        }

        [Fact]
        public void UndoAndRedoTakeBackAndRepeatThePropertyEditInTheDatabase()
        {
            Run((platform, store, project) =>
                {
                    IUndoRedoManager undoRedoManager = platform.Resolve<IUndoRedoManager>();
                    Rename(project, "renamed");

                    undoRedoManager.Undo();
                    Assert.Equal("plant (EfficiencyPlus)", project.Name);
                    Assert.Equal("plant (EfficiencyPlus)", store.ExecuteSqlScalar("SELECT name FROM PROJECT"));

                    undoRedoManager.Redo();
                    Assert.Equal("renamed", project.Name);
                    Assert.Equal("renamed", store.ExecuteSqlScalar("SELECT name FROM PROJECT"));
                });
        }

        /// <summary>
        /// Renames the project as the property editor's basic tab does, with the properties it asks for.
        /// </summary>
        private static void Rename(IProject project, string name)
        {
            var basicTab = new Attribute[] { BrowsableAttribute.Yes, new EditorBrowsableAttribute(EditorBrowsableState.Always) };
            TypeDescriptor.GetProperties(project, basicTab)["Name"].SetValue(project, name);
        }

        /// <summary>
        /// Runs the steps on the project that the edition's builder builds in a new project database.
        /// </summary>
        private static void Run(Action<Platform, INHibernateStore, IProject> steps)
        {
            using (Platform platform = TestPlatform.Start())
            {
                INHibernateStore store = TestPlatform.CreateStore(platform, Path.Combine(TestPlatform.CreateTempFolder(), "plant.db"));
                store.ExecuteInNewConversation(c => store.Activator.GetInstanceBuilder<IProjectBuilder>("Vellalia.Umberto.EfficiencyPlus.ui.internal.builders.efficiencyPlusProjectBuilder").BuildProject(true), "build");
                steps(platform, store, platform.Resolve<IProjectLifecycleSupport>().ActiveProject);
                platform.Resolve<IPersistenceService>().RemoveStore(store);
            }
        }
    }
}
