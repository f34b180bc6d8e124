// Stand-in for System.Windows.Forms.Integration.ElementHost (WindowsFormsIntegration.dll), the
// WinForms control that hosts WPF content. No WPF exists under Mono, so it is a plain control that
// hosts nothing; callers only test whether a control is an ElementHost.
namespace System.Windows.Forms.Integration
{
    public class ElementHost : Control
    {
    }
}
