using System;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Workbench;

namespace Ixvivex.UI.PropertyEditor.Internal
{
    /// <summary>
    /// Extension class for MultiEditableObjectPropertyEditorViewAdapter
    /// </summary>
    internal class MultiEditableObjectPropertyEditorViewAdapter : PropertyEditorViewAdapter
    {

        /// <summary>
        /// CTOR - Initializes an instance of type MultiEditableObjectPropertyEditorViewAdapter without services.
        /// </summary>
        public MultiEditableObjectPropertyEditorViewAdapter()
        {            
        }

        /// <summary>
        /// CTOR - Initializes an instance of type MultiEditableObjectPropertyEditorViewAdapter.
        /// </summary>
        /// <param name="propertyEditorService">An instance of IPropertyEditorService.</param>
        /// <param name="pageService">An instance of IPageService.</param>
        /// <param name="logProvider">An instance of ILogProvider.</param>
        public MultiEditableObjectPropertyEditorViewAdapter(IPropertyEditorService propertyEditorService, IPageService pageService, ILogProvider logProvider)
            : base(propertyEditorService, pageService, logProvider)
        {            
        }

        #region Overrides of PropertyEditorViewAdapter

        /// <summary>
        /// This adapter is bound to the multi-selection editor container type.
        /// </summary>
        public override Type AdaptedType
        {
            get { return typeof(MultiEditableObjectPropertyEditor); }
        }

        protected override string PropertyEditorContainerId
        {
            // This id has to equal the Id returned by MultiEditableObjectPropertyEditor, so both
            // resolve to the same container.
            get { return "ixvivex.ui.propertyEditor.multiEditableObjectPropertyEditor"; }
        }

        #endregion


        /// <summary>
        /// Required method for Designer support - do not modify!
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MultiEditableObjectPropertyEditorViewAdapter
            // 
            this.ResumeLayout(false);

        }
    }
}
