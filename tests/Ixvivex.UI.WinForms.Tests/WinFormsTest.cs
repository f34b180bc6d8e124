using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Internal;
using Xunit;

// Each platform start takes the product's data folders, and the forms share one display; tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixvivex.UI.WinForms.Tests
{
    /// <summary>
    /// Runs WinForms code on its own STA thread and starts the platform over the bundles in the output folder.
    /// </summary>
    internal static class WinFormsTest
    {
        public const string CompanyName = "Vellalia Hamburg GmbH";
        public const string InternalName = "Ixvivex.UI.WinForms.Tests";

        /// <summary>
        /// The folder the test assembly was built to, not the copy the test runner loads it from.
        /// </summary>
        public static readonly string BinPath = Path.GetDirectoryName(new Uri(typeof(WinFormsTest).Assembly.CodeBase).LocalPath);

        /// <summary>
        /// Launches the service launcher over the bundles in the output folder, as the start program does with its own.
        /// </summary>
        public static Platform StartPlatform()
        {
            ProductProvider provider = new ProductProvider("ixvivex.core.runtime.serviceLauncher")
                                           {
                                               OverrideName = "WinForms Tests",
                                               OverrideInternalName = InternalName,
                                               OverrideCompanyName = CompanyName,
                                               OverrideVersion = new ProductVersion(1, 0, 0, 0)
                                           };
            provider.PlatformConfiguration.BundlePathUsage = BundlePathUsage.Replace;
            provider.PlatformConfiguration.AddBundlePath(new BundlePathConfiguration(BinPath));
            // The F1 trigger needs the input-binding context of the UI bundle (040), which is not in the build yet.
            provider.PlatformConfiguration.ExtensionFilter.Exclude("ApplicationContextualHelpTrigger");
            Platform platform = new Platform(provider, new CommandLineArguments(new string[0]));
            IApplicationLaunchable launchable;
            Assert.Equal(0, platform.Launch(out launchable));
            return platform;
        }

        /// <summary>
        /// A private field, also one declared by a base class.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static void RunOnUiThread(Action action)
        {
            Exception failure = null;
            var ui = new Thread(() =>
            {
                try { action(); }
                catch (Exception ex) { failure = ex; }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(ui.Join(60000), "UI thread hung");
            if (failure != null)
                throw new Exception("Failed on the UI thread", failure);
        }

        /// <summary>
        /// Runs the action on the first visible open form that fits, once it is open (e.g. a modal dialog).
        /// </summary>
        public static void WhenOpen(Func<Form, bool> fits, Action<Form> action)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && fits(f));
                if (form == null)
                    return;
                timer.Stop();
                action(form);
            };
            timer.Start();
        }

        /// <summary>
        /// Waits up to 20 s for the condition, pumping messages of the calling thread.
        /// </summary>
        public static bool Pump(Func<bool> until)
        {
            var end = DateTime.Now.AddSeconds(20);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return until();
        }
    }
}
