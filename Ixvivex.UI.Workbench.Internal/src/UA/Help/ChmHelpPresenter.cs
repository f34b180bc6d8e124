using System;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.UA.Help;
using Ixvivex.UI.UA.Help.Contexts;


namespace Ixvivex.UI.Workbench.Internal.UA.Help
{
	/// <summary>
	/// Represents a help presenter for chm files using the Windows default help engine.
	/// </summary>
	[HelpPresenter(ID, Vendor, typeof (ChmHelpPresenter), Name = "CHM Help Presenter",
		Description = ".NET Help Engine (Help presenter for chm files)")]
	[Experimental]
	sealed class ChmHelpPresenter : IHelpPresenter, IConfigurable<HelpPresenterConfigurationData>
	{
        #region Private Constants

		private const string ID = "ixvivex.ui.winforms.internal.ua.help.presenters.chm";
		private const string Vendor = "ixvivex.ui.workbench.internal";

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ChmHelpPresenter"/> class.
        /// </summary>
        /// <param name="workbench">The workbench.</param>
        /// <param name="chmHelpAccessor">The CHM help accessor.</param>
		internal ChmHelpPresenter(IWorkbench workbench, ChmHelpAccess chmHelpAccessor)
		{
			m_Workbench = workbench;
			m_ChmHelpAccessor = chmHelpAccessor;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ChmHelpPresenter"/> class.
		/// </summary>
		/// <param name="workbench">The workbench.</param>
		public ChmHelpPresenter(IWorkbench workbench)
		{
			m_Workbench = workbench;
			m_ChmHelpAccessor = new ChmHelpAccess();
		}

		private readonly ChmHelpAccess m_ChmHelpAccessor;
		private readonly IWorkbench m_Workbench;
        
		/// <summary>
		/// Read on every call, so help attaches to whichever window is active at that moment.
		/// </summary>
		private object MainWidget
		{
			get { return m_Workbench.ActiveWindow.Widget; }
		}

	    #region IHelpPresenter Members

		/// <summary>
		/// Presents the specified help context.
		/// </summary>
		/// <param name="context">The help context.</param>
		/// <exception cref="ArgumentNullException">If help context is null</exception>
		public void Present(IHelpContext context)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			IHelpContextData data = context.HelpContextData;
			string id;
			// A missing ChmHelpId becomes empty, which selects the table of contents below.
			if (!Parameter.TryFindValueForParameter(data.UserData, "ChmHelpId", out id))
				id = string.Empty;
			string file;
			// Without ChmHelpFile nothing is shown and no error is raised.
			if (!Parameter.TryFindValueForParameter(data.UserData, "ChmHelpFile", out file))
				return;
            
			// Example: id "" gives TableOfContents, while id "42" gives Topic, which maps to TopicId. The id
			// is passed as the parameter in both cases.
			HelpDisplayStyle style = String.IsNullOrEmpty(id) ? HelpDisplayStyle.TableOfContents : HelpDisplayStyle.Topic;
			m_ChmHelpAccessor.DisplayHelp(MainWidget, file, style, id);
		}

        #endregion

	    #region IHelpDisplayRegistry Members

		/// <summary>
		/// The registry members do nothing here, and UsingHelpDisplay always reports false.
		/// </summary>
		public void RegisterHelpDisplay(string helpViewId)
        {
        }

        #endregion

	    #region IHelpDisplayRegistry Members


        public void RegisterHelpDisplay(string id, IHelpDisplay helpDisplay)
        {
        }

	    public void UnregisterHelpDisplay(string id)
        {
        }

        public bool UsingHelpDisplay(string id)
	    {
	        return false;
	    }

	    #endregion

        #region IConfigurable<HelpPresenterConfigurationData> Members

        /// <summary>
        /// The configuration data is ignored.
        /// </summary>
        public void Configure(HelpPresenterConfigurationData componentData) { }
        #endregion
    }
}
