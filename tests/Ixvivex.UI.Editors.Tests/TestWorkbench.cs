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

namespace Ixvivex.UI.Editors.Tests
{
    /// <summary>
    /// Starts the workbench the way the start program does (PlatformLauncher with the workbench's
    /// product provider) on an STA thread, once for all tests, with the bundles of the runtime, the UI, the workbench, the
    /// navigator, the property editor, the table editor and this test bundle.
    /// </summary>
    internal static class TestWorkbench
    {
        public const string InternalName = "Ixvivex.UI.Editors.Tests";

        /// <summary>The folder the test assembly was built to.</summary>
        public static readonly string BinPath = Path.GetDirectoryName(new Uri(typeof(TestWorkbench).Assembly.CodeBase).LocalPath);

        private static readonly string[] Bundles =
        {
            "Ixvivex.Core.Runtime", "Ixvivex.Core.Runtime.Internal", "Ixvivex.UI", "Ixvivex.UI.Internal",
            "Ixvivex.UI.WinForms", "Ixvivex.UI.WinForms.Internal", "Ixvivex.UI.Workbench", "Ixvivex.UI.Workbench.Internal",
            "Ixvivex.UI.Workbench.WeifenLuoIntegration", "Ixvivex.UI.Navigator", "Ixvivex.UI.Navigator.Internal",
            "Ixvivex.UI.PropertyEditor", "Ixvivex.UI.PropertyEditor.Internal", "Ixvivex.UI.TableEditor",
            "Ixvivex.UI.TableEditor.Internal", "Ixvivex.UI.Editors.Tests"
        };

        public static DefaultWorkbenchProductProvider CreateProvider()
        {
            var provider = new DefaultWorkbenchProductProvider
                               {
                                   OverrideName = "Editor Tests",
                                   OverrideInternalName = InternalName,
                                   OverrideCompanyName = "Vellalia Hamburg GmbH",
                                   OverrideVersion = new ProductVersion(1, 0, 0, 0),
                                   OverrideShowSplashScreen = false
                               };
            provider.ProductProperties[Core.Runtime.Constants.ProductPropertyNames.UndoRedoEnabled] = true;
            provider.PlatformConfiguration.BundlePathUsage = BundlePathUsage.Replace;
            provider.PlatformConfiguration.AddBundlePath(new BundlePathConfiguration(BinPath));
            provider.PlatformConfiguration.AssemblyFilter.PositiveIncludeByDefault = false;
            foreach (string assembly in Bundles)
            {
                provider.PlatformConfiguration.AssemblyFilter.Include(assembly + ".dll");
            }
            return provider;
        }

        private static readonly object s_StartLock = new object();
        private static Form s_Window;
        private static Exception s_StartFailure;

        /// <summary>
        /// Runs the steps on the workbench's UI thread. The workbench is started once, on the first
        /// call, and stays open for the tests that follow (the test process ends it).
        /// </summary>
        public static void Run(Action<Form> steps)
        {
            Form window = Start();
            Exception failure = null;
            window.Invoke((Action)(() =>
                                   {
                                       try
                                       {
                                           steps(window);
                                       }
                                       catch (Exception x)
                                       {
                                           failure = x;
                                       }
                                   }));
            if (failure != null)
            {
                throw new Exception("The workbench failed.", failure);
            }
        }

        private static Form Start()
        {
            lock (s_StartLock)
            {
                if (s_Window == null && s_StartFailure == null)
                {
                    var shown = new ManualResetEvent(false);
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
                                                           s_Window = window;
                                                           shown.Set();
                                                       };
                                                Application.Idle += idle;
                                                try
                                                {
                                                    PlatformLauncher.Launch(CreateProvider(), new CommandLineArguments(new string[0]));
                                                }
                                                catch (Exception x)
                                                {
                                                    s_StartFailure = x;
                                                }
                                                shown.Set();
                                            })
                                     {
                                         IsBackground = true
                                     };
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    Xunit.Assert.True(shown.WaitOne(TimeSpan.FromMinutes(3)), "The workbench did not open.");
                }
                if (s_Window == null)
                {
                    throw new Exception("The workbench failed.", s_StartFailure);
                }
                return s_Window;
            }
        }

        public static T Get<T>()
        {
            return ServiceRegistry.Instance.GetService<T>();
        }

        /// <summary>Lets the window process its pending messages.</summary>
        public static void Pump()
        {
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
            }
        }

        public static T Find<T>(Control control) where T : Control
        {
            return control as T ?? control.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(c => c != null);
        }
    }
}
