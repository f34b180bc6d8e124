using System;
using System.Linq;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;

/// <summary>
/// The workbench with the navigator and the property editor, started with the splash as the
/// program starts (its thread uses WinForms too), and its close as a user closes it.
/// </summary>
internal static partial class TestWorkbench
{
    private static ProductProvider CreateProvider()
    {
        ProductProvider provider = CreateProvider("Workbench Tests", true, "Ixvivex.UI.WinForms.Internal", "Ixvivex.UI.Navigator", "Ixvivex.UI.Navigator.Internal",
                                                  "Ixvivex.UI.PropertyEditor.Internal");
        provider.OverrideShowSplashScreen = true;
        return provider;
    }

    /// <summary>
    /// Closes the workbench window, answers the confirmation that shows with the given
    /// result, and returns the confirmation's type name (or null) and the program's exit code.
    /// </summary>
    public static Tuple<string, int> Close(DialogResult answer)
    {
        string confirmation = null;
        Run(window => confirmation = CloseNextForm(window.Close, answer));
        return Tuple.Create(confirmation, Ended());
    }

    /// <summary>Waits for the workbench to end and returns the program's exit code.</summary>
    public static int Ended()
    {
        Xunit.Assert.True(s_Thread.Join(TimeSpan.FromMinutes(1)), "The workbench did not close.");
        if (s_StartFailure != null)
        {
            throw new Exception("The workbench failed.", s_StartFailure);
        }
        return s_ExitCode;
    }

    /// <summary>
    /// Runs the action and closes the first form it opens besides the given ones (e.g. a modal
    /// dialog) as soon as it shows, after the given steps on it (unless they closed it); returns
    /// that form's type name, or null.
    /// </summary>
    public static string CloseNextForm(Action action, DialogResult result = DialogResult.Cancel, Action<Form> steps = null)
    {
        Form[] before = Application.OpenForms.Cast<Form>().ToArray();
        string shown = null;
        Exception failure = null;
        var timer = new System.Windows.Forms.Timer { Interval = 100 };
        timer.Tick += (sender, e) =>
                      {
                          Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.Visible);
                          if (form != null)
                          {
                              timer.Stop();
                              shown = form.GetType().Name;
                              try
                              {
                                  steps?.Invoke(form);
                              }
                              catch (Exception x)
                              {
                                  failure = x;
                              }
                              if (!form.IsDisposed && form.Visible)
                              {
                                  form.DialogResult = result;
                                  form.Close();
                              }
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
        if (failure != null)
        {
            throw new Exception("The steps on the form failed.", failure);
        }
        return shown;
    }
}
