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
    /// product provider) on an STA thread, once for all tests, with the bundles of the runtime, the UI and the workbench.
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
                                                "Ixvivex.UI.WinForms", "Ixvivex.UI.WinForms.Internal", "Ixvivex.UI.Navigator", "Ixvivex.UI.Navigator.Internal", "Ixvivex.UI.PropertyEditor.Internal", "Ixvivex.UI.Workbench", "Ixvivex.UI.Workbench.Internal",
                                                "Ixvivex.UI.Workbench.WeifenLuoIntegration", "Ixvivex.UI.Workbench.Tests" })
            {
                provider.PlatformConfiguration.AssemblyFilter.Include(assembly + ".dll");
            }
            return provider;
        }

        /// <summary>The status bar's text when the window first showed.</summary>
        public static string StartStatus { get; private set; }

        private static readonly object s_StartLock = new object();
        private static Thread s_Thread;
        private static Form s_Window;
        private static Exception s_Failure;
        private static int s_ExitCode = -1;

        /// <summary>
        /// Runs the steps on the workbench's UI thread. The workbench starts once, on the first
        /// call, and stays open for the tests that follow; <see cref="Close"/> ends it.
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
                if (s_Thread == null)
                {
                    var shown = new ManualResetEvent(false);
                    s_Thread = new Thread(() =>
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
                                                         StartStatus = string.Join("|", window.Controls.OfType<StatusStrip>().Single().Items.Cast<ToolStripItem>().Select(i => i.Text));
                                                         s_Window = window;
                                                         shown.Set();
                                                     };
                                              Application.Idle += idle;
                                              try
                                              {
                                                  s_ExitCode = PlatformLauncher.Launch(CreateProvider(), new CommandLineArguments(new string[0]));
                                              }
                                              catch (Exception x)
                                              {
                                                  s_Failure = x;
                                              }
                                              shown.Set();
                                          })
                                   {
                                       IsBackground = true
                                   };
                    s_Thread.SetApartmentState(ApartmentState.STA);
                    s_Thread.Start();
                    Xunit.Assert.True(shown.WaitOne(TimeSpan.FromMinutes(3)), "The workbench did not open.");
                }
                if (s_Window == null)
                {
                    throw new Exception("The workbench failed.", s_Failure);
                }
                return s_Window;
            }
        }

        /// <summary>
        /// Closes the workbench window, answers the confirmation that shows with the given
        /// result, and returns the confirmation's type name (or null) and the program's exit code.
        /// </summary>
        public static Tuple<string, int> Close(DialogResult answer)
        {
            string confirmation = null;
            Run(window => confirmation = CloseNextForm(window.Close, answer));
            Xunit.Assert.True(s_Thread.Join(TimeSpan.FromMinutes(1)), "The workbench did not close.");
            if (s_Failure != null)
            {
                throw new Exception("The workbench failed.", s_Failure);
            }
            return Tuple.Create(confirmation, s_ExitCode);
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
