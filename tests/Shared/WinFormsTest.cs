using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// Runs WinForms code on its own STA thread and answers the dialogs it opens. Linked into test
/// projects of other namespaces, hence in none; a project adds its own members in a part of its own.
/// </summary>
internal static partial class WinFormsTest
{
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
}
