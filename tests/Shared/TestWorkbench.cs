using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.UI.SplashScreen;
using Ixvivex.UI.Workbench;
using Ixvivex.UI.Workbench.Internal;

/// <summary>
/// Starts the workbench the way the start program does (PlatformLauncher with the workbench's
/// product provider, which the project's part makes) on an STA thread, once for all tests: Mono's
/// WinForms starts it once a process. Linked into test projects of other namespaces, hence in none.
/// </summary>
internal static partial class TestWorkbench
{
    private static readonly object s_StartLock = new object();
    private static Thread s_Thread;
    private static Form s_Window;
    private static Exception s_StartFailure;
    private static int s_ExitCode = -1;

    /// <summary>The status bar's text when the window first showed.</summary>
    public static string StartStatus { get; private set; }

    /// <summary>
    /// The workbench's product with the bundles of the runtime, the UI, the workbench, this test
    /// bundle and the named ones.
    /// </summary>
    private static ProductProvider CreateProvider(string name, bool undoRedo, params string[] moreAssemblies)
    {
        string[] assemblies =
        {
            "Ixvivex.Core.Runtime", "Ixvivex.Core.Runtime.Internal", "Ixvivex.UI", "Ixvivex.UI.Internal", "Ixvivex.UI.WinForms",
            "Ixvivex.UI.Workbench", "Ixvivex.UI.Workbench.Internal", "Ixvivex.UI.Workbench.WeifenLuoIntegration", TestPlatform.InternalName
        };
        return TestPlatform.Configure(new DefaultWorkbenchProductProvider { OverrideShowSplashScreen = false }, name, undoRedo,
                                      assemblies.Concat(moreAssemblies).ToArray());
    }

    /// <summary>
    /// Runs the steps on the workbench's UI thread. The workbench is started once, on the first
    /// call, and stays open for the tests that follow (the test process, or a test's close, ends it).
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
                s_Thread = new Thread(() =>
                                      {
                                          EventHandler idle = null;
                                          idle = (sender, e) =>
                                                 {
                                                     // Idle is raised on every thread with a message loop, the splash's too.
                                                     if (Thread.CurrentThread != s_Thread)
                                                     {
                                                         return;
                                                     }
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
                                          try
                                          {
                                              using (var launcher = new PlatformLauncher(CreateProvider(), new CommandLineArguments(new string[0])))
                                              {
                                                  // Subscribed once the workbench is up: an earlier WinForms call on this thread
                                                  // would come before the splash thread's, unlike in the program.
                                                  launcher.Launching += (sender, e) => e.Launchable.Initialized += (s, a) => Application.Idle += idle;
                                                  s_ExitCode = launcher.Launch();
                                              }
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
                s_Thread.SetApartmentState(ApartmentState.STA);
                s_Thread.Start();
                Xunit.Assert.True(shown.WaitOne(TimeSpan.FromMinutes(3)), "The workbench did not open.");
                // A splash fades out on its own thread once the window shows; Mono's WinForms
                // deadlocks when two threads draw at once, so the tests start after it has closed.
                Xunit.Assert.True(SpinWait.SpinUntil(() =>
                                                     {
                                                         lock (Application.OpenForms)
                                                         {
                                                             return !Application.OpenForms.OfType<ISplashScreen>().Any();
                                                         }
                                                     }, TimeSpan.FromMinutes(1)), "The splash did not close.");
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
}
