using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.UI.Workbench.Internal;

// Each workbench start takes the product's data folders; tests start one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Ixvivex.UI.Workbench.Tests
{
    /// <summary>
    /// Starts the workbench the way the start program does (PlatformLauncher with the workbench's
    /// product provider) on an STA thread, with the bundles of the runtime, the UI and the workbench.
    /// </summary>
    internal static class TestWorkbench
    {
        public const string InternalName = "Ixvivex.UI.Workbench.Tests";

        /// <summary>The folder the test assembly was built to.</summary>
        public static readonly string BinPath = Path.GetDirectoryName(new Uri(typeof(TestWorkbench).Assembly.CodeBase).LocalPath);

        public static DefaultWorkbenchProductProvider CreateProvider()
        {
            var provider = new DefaultWorkbenchProductProvider
                               {
                                   OverrideName = "Workbench Tests",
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
                                                "Ixvivex.UI.WinForms", "Ixvivex.UI.WinForms.Internal", "Ixvivex.UI.Navigator.Internal", "Ixvivex.UI.PropertyEditor.Internal", "Ixvivex.UI.Workbench", "Ixvivex.UI.Workbench.Internal",
                                                "Ixvivex.UI.Workbench.WeifenLuoIntegration", "Ixvivex.UI.Workbench.Tests" })
            {
                provider.PlatformConfiguration.AssemblyFilter.Include(assembly + ".dll");
            }
            return provider;
        }

        /// <summary>
        /// Runs the steps on the workbench's UI thread once its window shows, then closes the window
        /// (unless the steps did) and returns the program's exit code.
        /// </summary>
        public static int Run(Action<Form> steps)
        {
            int exitCode = -1;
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
                                                       steps(window);
                                                   }
                                                   catch (Exception x)
                                                   {
                                                       failure = x;
                                                   }
                                                   if (!window.IsDisposed)
                                                   {
                                                       window.Close();
                                                   }
                                               };
                                        Application.Idle += idle;
                                        try
                                        {
                                            exitCode = PlatformLauncher.Launch(CreateProvider(), new CommandLineArguments(new string[0]));
                                        }
                                        catch (Exception x)
                                        {
                                            failure = failure ?? x;
                                        }
                                    });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Xunit.Assert.True(thread.Join(TimeSpan.FromMinutes(1)), "The workbench did not close.");
            if (failure != null)
            {
                throw new Exception("The workbench failed.", failure);
            }
            return exitCode;
        }

        public static T Get<T>()
        {
            return ServiceRegistry.Instance.GetService<T>();
        }

        /// <summary>
        /// Runs the action and closes the first form it opens besides the given ones (e.g. a modal
        /// dialog) as soon as it shows; returns that form's type name, or null.
        /// </summary>
        public static string CloseNextForm(Action action, DialogResult result = DialogResult.Cancel)
        {
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            string shown = null;
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
                          {
                              Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.Visible);
                              if (form != null)
                              {
                                  timer.Stop();
                                  shown = form.GetType().Name;
                                  form.DialogResult = result;
                                  form.Close();
                              }
                          };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return shown;
        }

        /// <summary>Lets the window process its pending messages.</summary>
        public static void Pump()
        {
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
            }
        }
    }
}
