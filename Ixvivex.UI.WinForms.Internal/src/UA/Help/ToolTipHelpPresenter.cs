/*
 * Shows help as a balloon tooltip beside the control given in the help context's HelpFocusedWidget
 * parameter, using the control's Name as the text. Open tooltips are kept by control name, so a
 * control that already has one does not get a second. When the mouse leaves such a control, every
 * open tooltip is disposed and the map is emptied. The display registration and configuration
 * members do nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.UA.Help;
using Ixvivex.UI.UA.Help.Contexts;


namespace Ixvivex.UI.WinForms.Internal.UA.Help
{
  [HelpPresenter("ixvivex.ui.winforms.internal.ua.help.presenters.toolTip", "ixvivex.ui.winforms.internal", typeof(ToolTipHelpPresenter), Name = "ToolTip Help Presenter", Description = "Presents help in a tooltip")]
  sealed class ToolTipHelpPresenter : IHelpPresenter, IConfigurable<HelpPresenterConfigurationData>
  {
    /// <summary>
    /// Keyed by Control.Name, so controls that share a name also share one slot.
    /// </summary>
    readonly Dictionary<string, ToolTip> m_OpenToolTips = new Dictionary<string, ToolTip>();

    private IHelpContextData HelpContextData { get; set; }

    /// <summary>
    /// Builds a new ToolTip on every Present call, with a 5000 ms initial delay and a 5000 ms
    /// auto-pop delay.
    /// </summary>
    private static ToolTip GetToolTip()
    {
      ToolTip toolTip = new ToolTip();
      toolTip.IsBalloon = true;
      toolTip.ToolTipIcon = ToolTipIcon.Info;
      toolTip.ShowAlways = true;
      toolTip.InitialDelay = 5000;
      toolTip.AutoPopDelay = 5000;
      return toolTip;
    }

    public void Present(IHelpContext context)
    {
      ShowToolTip(ToolTipHelpPresenter.GetToolTip(), context.HelpContextData);
    }

    private void ShowToolTip(ToolTip toolTip, IHelpContextData helpContextData)
    {
      Control focused;
      bool foundFocused = Parameter.TryFindValueForParameter(helpContextData.UserData, "HelpFocusedWidget",
        out focused);
      // Needs both that the parameter was found and that its value is a non-null Control.
      if (focused != null & foundFocused)
      {
        if (!m_OpenToolTips.ContainsKey(focused.Name))
        {
          HelpContextData = helpContextData;
          string helpText;
          // The help text is the control's Name, and the tooltip comes back unchanged.
          toolTip = this.TryParseToolTipTitle(toolTip, out helpText, focused);
          // Anchors the tooltip near the control's right edge at half its height; for a 100 by 20
          // control it appears at (95, 10) relative to the control.
          toolTip.Show(helpText, focused, focused.Size.Width - 5, focused.Size.Height/2);
          toolTip.Show(helpText, focused, focused.Size.Width - 5, focused.Size.Height / 2);

          m_OpenToolTips.Add(focused.Name, toolTip);
          // A MouseLeave closes every open tooltip, not only this one.
          focused.MouseLeave += OnLeaving;
        }
      }
    }

    private void OnLeaving(object sender, EventArgs e)
    {
      foreach (KeyValuePair<string, ToolTip> openToolTip in m_OpenToolTips)
      {
        ToolTip toolTip = openToolTip.Value;
        if(toolTip != null)
        {
          toolTip.RemoveAll();
          toolTip.Dispose();
          Control control = sender as Control;
          if(control != null)
          {
            control.MouseLeave -= OnLeaving;
          }
        }
      }
      // Clears the map after the loop, so the next Present call on any control can show a tooltip
      // again.
      m_OpenToolTips.Clear();
    }

	  private ToolTip TryParseToolTipTitle(ToolTip t, out string helpText, Control focused)
    {
	    helpText = focused.Name;
      return t;
	  }

    #region IHelpPresenter Members
    public void RegisterHelpDisplay(string helpViewId)
    {
      // no - op
    }

    public void RegisterHelpDisplay(string id, IHelpDisplay helpDisplay)
    {
      // no - op
    }

    public void UnregisterHelpDisplay(string id)
    {
      // no - op
    }

    public bool UsingHelpDisplay(string id)
    {
      // no - op
      return false;
    }
    #endregion

    #region IConfigurable<HelpPresenterConfigurationData> Members
    public void Configure(HelpPresenterConfigurationData componentData)
    {
      // no - op
    }
    #endregion
  }
}
