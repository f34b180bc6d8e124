#region Using Directives

using System;
using System.ComponentModel;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.WinForms.Dialogs;

#endregion

namespace Ixvivex.UI.Workbench.Internal.Dialogs
{
    /// <summary>
    ///   Internal implementation of a framework Dialog showing two framework list controls which are linked to each other,
    ///   thus data can be transferred from one to the other list.
    /// </summary>
    /// <seealso cref="IDoubleListDialog"/>
    internal class DoubleListDialog : Dialog, IDoubleListDialog
    {
        private readonly TwoListSwitchControl m_Control;

        /// <summary>
        /// Creates a new instance of the <see cref="DoubleListDialog"/> class.
        /// </summary>
        /// <param name="labelDecoratorService">
        ///   Service to decorate label objects to display to the user.
        /// </param>
        /// <param name="globalizationService">
        ///   The service to use for i18n purposes.
        /// </param>
        /// <param name="statusService">
        ///   The service to use for displaying status information.
        /// </param>
        /// <param name="logProvider">
        ///   The log provider to use for logging.
        /// </param>
        /// <param name="iconResourceService">
        ///   The service to use to access the built-in icons.
        /// </param>
        public
        DoubleListDialog (ILabelDecoratorService labelDecoratorService,
                          [NotNull] IGlobalizationService globalizationService,
                          IStatusService statusService,
                          ILogProvider logProvider,
                          IIconResourceService iconResourceService)
            : base(globalizationService, statusService, logProvider, iconResourceService)
        {
            // create the content adaptee
            this.m_Control = new TwoListSwitchControl(labelDecoratorService);
            // and set it to this dialog
            this.Content = this.m_Control;
        }

        /// <summary>
        ///   Gets/sets the elements that are displayed in the left list.
        /// </summary>
        public object[]
        FirstListElements
        {
            get
            {
                // A new array is returned on every read, so changing it does not affect the list.
                object[] setA = new object[this.m_Control.firstList.Items.Count];
                this.m_Control.firstList.Items.CopyTo(setA, 0);
                return setA;
            }
            set
            {
                this.m_Control.firstList.Items.Clear();
                // Setting null throws, because of the foreach; set an empty array to clear the
                // list.
                foreach (object o in value)
                {
                    this.m_Control.firstList.Items.Add(o);
                }
            }
        }

        /// <summary>
        ///   Gets/sets the elements that are displayed in the right list.
        /// </summary>
        public object[]
        SecondListElements
        {
            get
            {
                // A new array is returned on every read, the same as for the left list.
                object[] setA = new object[this.m_Control.secondList.Items.Count];
                this.m_Control.secondList.Items.CopyTo(setA, 0);
                return setA;
            }
            set
            {
                this.m_Control.secondList.Items.Clear();
                // Null throws here as well; an empty array empties the list.
                foreach (object o in value)
                {
                    this.m_Control.secondList.Items.Add(o);
                }
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///   Initializes the component and all required internal objects.
        /// </summary>
        private void InitializeComponent ()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DoubleListDialog));
            this.splitContainerMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            // 
            // splitContainerMain
            // 
            resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
            // 
            // DoubleListDialog
            // 
            resources.ApplyResources(this, "$this");
            // The width matches ListSelectionDialog's content size.
            this.ContentSize = new System.Drawing.Size(1402, 236);
            this.Name = "DoubleListDialog";
            this.splitContainerMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region IDoubleListDialog Members

        string IIdentifiable<string>.Id
        {
            get { return base.Id; }
        }

        #endregion
    }
}
