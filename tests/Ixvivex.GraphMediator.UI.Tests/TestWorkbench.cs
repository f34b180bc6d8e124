using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.UI.Workbench;
using Ixvivex.UI.Workbench.Internal;

// Each workbench start takes the product's data folders; tests start one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Ixvivex.GraphMediator.UI.Tests
{
    /// <summary>
    /// Starts the workbench the way the start program does (PlatformLauncher with the workbench's
    /// product provider) on an STA thread, with the bundles of the runtime, the UI, the workbench,
    /// the graph mediator and this test bundle.
    /// </summary>
    internal static class TestWorkbench
    {
        public const string InternalName = "Ixvivex.GraphMediator.UI.Tests";

        /// <summary>The folder the test assembly was built to.</summary>
        public static readonly string BinPath = Path.GetDirectoryName(new Uri(typeof(TestWorkbench).Assembly.CodeBase).LocalPath);

        private static DefaultWorkbenchProductProvider CreateProvider()
        {
            var provider = new DefaultWorkbenchProductProvider
                               {
                                   OverrideName = "Graph Mediator Tests",
                                   OverrideInternalName = InternalName,
                                   OverrideCompanyName = "Vellalia Hamburg GmbH",
                                   OverrideVersion = new ProductVersion(1, 0, 0, 0),
                                   OverrideShowSplashScreen = false
                               };
            provider.PlatformConfiguration.BundlePathUsage = BundlePathUsage.Replace;
            provider.PlatformConfiguration.AddBundlePath(new BundlePathConfiguration(BinPath));
            provider.PlatformConfiguration.AssemblyFilter.PositiveIncludeByDefault = false;
            foreach (string assembly in new[] { "Ixvivex.Core.Runtime", "Ixvivex.Core.Runtime.Internal", "Ixvivex.UI", "Ixvivex.UI.Internal",
                                                "Ixvivex.UI.WinForms", "Ixvivex.UI.Workbench", "Ixvivex.UI.Workbench.Internal",
                                                "Ixvivex.UI.Workbench.WeifenLuoIntegration", "Ixvivex.Rules", "Ixvivex.Rules.Internal",
                                                "Ixvivex.GraphMediator", "Ixvivex.GraphMediator.UI", "Ixvivex.GraphMediator.UI.Internal",
                                                InternalName })
            {
                provider.PlatformConfiguration.AssemblyFilter.Include(assembly + ".dll");
            }
            return provider;
        }

        /// <summary>
        /// Runs the steps on the workbench's UI thread once its window shows, then closes the window.
        /// </summary>
        public static void Run(Action steps)
        {
            Exception failure = null;
            var thread = new Thread(() =>
                                    {
                                        EventHandler idle = null;
                                        idle = (sender, e) =>
                                               {
                                                   Form window = Application.OpenForms.OfType<WorkbenchWindow>().FirstOrDefault(f => f.Visible);
                                                   if (window == null)
                                                   {
                                                       return;
                                                   }
                                                   Application.Idle -= idle;
                                                   try
                                                   {
                                                       steps();
                                                   }
                                                   catch (Exception x)
                                                   {
                                                       failure = x;
                                                   }
                                                   window.Close();
                                               };
                                        Application.Idle += idle;
                                        try
                                        {
                                            PlatformLauncher.Launch(CreateProvider(), new CommandLineArguments(new string[0]));
                                        }
                                        catch (Exception x)
                                        {
                                            failure = failure ?? x;
                                        }
                                    });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Xunit.Assert.True(thread.Join(TimeSpan.FromMinutes(3)), "The workbench did not close.");
            if (failure != null)
            {
                throw new Exception("The workbench failed.", failure);
            }
        }

        public static T Get<T>()
        {
            return ServiceRegistry.Instance.GetService<T>();
        }
    }
}
