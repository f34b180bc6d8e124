using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// Mono's WinForms posts every worker completion to the first thread that used WinForms, so the
/// tests share one STA UI thread with a message loop, as a WinForms program has. It starts on the
/// first use of this class. Linked into test projects of other namespaces, hence in none.
/// </summary>
internal static class SharedUiThread
{
    private static readonly Control s_UiControl;

    static SharedUiThread()
    {
        Control control = null;
        var ready = new ManualResetEvent(false);
        var ui = new Thread(() =>
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            control = new Control();
            control.CreateControl();
            ready.Set();
            Application.Run();
        }) { IsBackground = true };
        ui.SetApartmentState(ApartmentState.STA);
        ui.Start();
        ready.WaitOne();
        s_UiControl = control;
    }

    public static void RunOnUiThread(Action action)
    {
        Exception failure = null;
        var call = s_UiControl.BeginInvoke((Action)(() =>
        {
            try { action(); }
            catch (Exception ex) { failure = ex; }
        }));
        Assert.True(call.AsyncWaitHandle.WaitOne(60000), "UI thread hung");
        if (failure != null)
            throw new Exception("Failed on the UI thread", failure);
    }
}
