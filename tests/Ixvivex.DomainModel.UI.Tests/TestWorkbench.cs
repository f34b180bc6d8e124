using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Persistence;
using Ixvivex.Persistence.Internal.Database.Sqlite;
using Ixvivex.UI.Workbench;
using Ixvivex.UI.Workbench.Internal;

// Each workbench start takes the product's data folders; tests start one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Ixvivex.DomainModel.UI.Tests
{
    /// <summary>
    /// Starts the workbench the way the start program does (PlatformLauncher with the workbench's
    /// product provider) on an STA thread, with the bundles of the runtime, the UI, the workbench,
    /// the domain model, persistence and this test bundle.
    /// </summary>
    internal static class TestWorkbench
    {
        public const string InternalName = "Ixvivex.DomainModel.UI.Tests";

        /// <summary>The folder the test assembly was built to.</summary>
        public static readonly string BinPath = Path.GetDirectoryName(new Uri(typeof(TestWorkbench).Assembly.CodeBase).LocalPath);

        private static DefaultWorkbenchProductProvider CreateProvider()
        {
            var provider = new DefaultWorkbenchProductProvider
                               {
                                   OverrideName = "Domain Model UI Tests",
                                   OverrideInternalName = InternalName,
                                   OverrideCompanyName = "Vellalia Hamburg GmbH",
                                   OverrideVersion = new ProductVersion(1, 0, 0, 0),
                                   OverrideShowSplashScreen = false
                               };
            provider.ProductProperties[Core.Runtime.Constants.ProductPropertyNames.UndoRedoEnabled] = true;
            provider.PlatformConfiguration.BundlePathUsage = BundlePathUsage.Replace;
            provider.PlatformConfiguration.AddBundlePath(new BundlePathConfiguration(BinPath));
            provider.PlatformConfiguration.AssemblyFilter.PositiveIncludeByDefault = false;
            foreach (string assembly in new[] { "Ixvivex.Core.Runtime", "Ixvivex.Core.Runtime.Internal", "Ixvivex.UI", "Ixvivex.UI.Internal",
                                                "Ixvivex.UI.WinForms", "Ixvivex.UI.WinForms.Internal", "Ixvivex.UI.Workbench", "Ixvivex.UI.Workbench.Internal",
                                                "Ixvivex.UI.Workbench.WeifenLuoIntegration", "Ixvivex.Rules", "Ixvivex.Rules.Internal",
                                                "Ixvivex.UI.Navigator", "Ixvivex.UI.Navigator.Internal", "Ixvivex.UI.PropertyEditor",
                                                "Ixvivex.UI.PropertyEditor.Internal", "Ixvivex.DomainModel", "Ixvivex.DomainModel.Internal",
                                                "Ixvivex.Persistence", "Ixvivex.Persistence.Internal", "Ixvivex.DomainModel.UI",
                                                "Ixvivex.DomainModel.UI.Internal", InternalName })
            {
                provider.PlatformConfiguration.AssemblyFilter.Include(assembly + ".dll");
            }
            return provider;
        }

        private static Form s_Window;
        private static Exception s_LaunchFailure;

        /// <summary>
        /// Runs the steps on the workbench's UI thread. The workbench starts with the first steps and
        /// stays up for the others, since Mono's WinForms starts it once a process; its stores are
        /// closed after each steps.
        /// </summary>
        public static void Run(Action steps)
        {
            if (s_Window == null)
            {
                Launch();
            }

            Exception failure = null;
            s_Window.Invoke(new MethodInvoker(() =>
                                              {
                                                  try
                                                  {
                                                      steps();
                                                  }
                                                  catch (Exception x)
                                                  {
                                                      failure = x;
                                                  }
                                                  CloseStores();
                                              }));
            if (failure != null)
            {
                throw new Exception("The steps failed in the workbench.", failure);
            }
        }

        private static void Launch()
        {
            var shown = new ManualResetEvent(false);
            var thread = new Thread(() =>
                                    {
                                        EventHandler idle = null;
                                        idle = (sender, e) =>
                                               {
                                                   s_Window = Application.OpenForms.OfType<WorkbenchWindow>().FirstOrDefault(f => f.Visible);
                                                   if (s_Window != null)
                                                   {
                                                       Application.Idle -= idle;
                                                       shown.Set();
                                                   }
                                               };
                                        Application.Idle += idle;
                                        try
                                        {
                                            PlatformLauncher.Launch(CreateProvider(), new CommandLineArguments(new string[0]));
                                        }
                                        catch (Exception x)
                                        {
                                            s_LaunchFailure = x;
                                            shown.Set();
                                        }
                                    }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Xunit.Assert.True(shown.WaitOne(TimeSpan.FromMinutes(2)), "The workbench did not show.");
            if (s_LaunchFailure != null)
            {
                throw new Exception("The workbench failed.", s_LaunchFailure);
            }
        }

        public static T Get<T>()
        {
            return ServiceRegistry.Instance.GetService<T>();
        }

        /// <summary>
        /// Closes the open stores (and so takes them out of the preferences the next start reopens).
        /// </summary>
        private static void CloseStores()
        {
            IPersistenceService service = Get<IPersistenceService>();
            foreach (INHibernateStore open in service.Stores.ToList())
            {
                service.RemoveStore(open);
            }
        }

        /// <summary>
        /// Closes the stores the start reopened, then adds a store for a new project database file in
        /// a temporary folder, as the new database command does.
        /// </summary>
        public static INHibernateStore CreateStore()
        {
            CloseStores();
            IPersistenceService service = Get<IPersistenceService>();
            string folder = Path.Combine(Path.GetTempPath(), InternalName, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "parts.db");
            var configuration = new NHibernateStoreConfiguration(Guid.NewGuid().ToString("N"))
                                    {
                                        StoreProvider = "ixvivex.persistence.database.sqliteStore",
                                        ConnectionString = SqliteStore.GetConnectionString(file),
                                        Tag = "default",
                                        Name = "parts"
                                    };
            INHibernateStore store;
            string message;
            Xunit.Assert.True(service.TryAddStore(configuration, out store, out message), message);
            return store;
        }

        /// <summary>The texts of a control and all controls within it.</summary>
        public static IEnumerable<string> Texts(Control control)
        {
            return new[] { control.Text }.Concat(control.Controls.Cast<Control>().SelectMany(Texts));
        }
    }
}
