using System;
using System.Xml.Schema;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Dialogs {
    /// <summary>
    /// Generic dialog configuration.
    /// </summary>
    [Experimental( "Needs review." )]
    public class DialogConfiguration : ConfigurationElement, IDialogConfiguration {
        #region fields

        private DialogStartPosition m_StartPosition;
        private bool m_AutomaticCloseOnButtonClick;


        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DialogConfiguration"/> class.
        /// </summary>
        public DialogConfiguration() {
            // The parameterless constructor centres on the parent and closes on a button click by
            // default.
            m_StartPosition = DialogStartPosition.CenterParent;
            m_AutomaticCloseOnButtonClick = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Dialogs.DialogConfiguration"/> class.
        /// </summary>
        /// <param name="startPosition">Start position of the dialog.</param>
        /// <param name="autoCloseOnButtonClick">Whether the dialog should automatically close when the user clicks a button that would in turn close the dialog.</param>
        public DialogConfiguration( DialogStartPosition startPosition, bool autoCloseOnButtonClick ) {
            m_StartPosition = startPosition;
            m_AutomaticCloseOnButtonClick = autoCloseOnButtonClick;
        }

        #endregion

        #region overriden configuration element

        /// <summary>
        /// Gets a string for the Namespace attribute of the XmlTypeAttribute declaration of a derived type.
        /// </summary>
        /// <returns>The namespace to use.</returns>
        /// <exception cref="NotImplementedException">This configuration element cannot be serialized from/to XML, so these methods do not need to be implemented.</exception>
        [Experimental( "Any XML serialization support will be reviewed later." )]
        protected override string GetXmlSchemaNamespace() {
            // All four XML hooks throw, so any attempt to serialize this element through the
            // ConfigurationElement XML path fails with NotImplementedException.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets a string for the TypeName attribute of the XmlTypeAttribute declaration of a derived type.
        /// </summary>
        /// <returns>The xml type name to use.</returns>
        /// <exception cref="NotImplementedException">This configuration element cannot be serialized from/to XML, so these methods do not need to be implemented.</exception>
        [Experimental( "Any XML serialization support will be reviewed later." )]
        protected override string GetXmlTypeName() {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets a string value that corresponds to the XmlRootAttribute.ElementName of a derived type. This attribute must only declared on concrete implementation types.
        /// </summary>
        /// <returns>The element name to use.</returns>
        /// <exception cref="NotImplementedException">This configuration element cannot be serialized from/to XML, so these methods do not need to be implemented.</exception>
        [Experimental( "Any XML serialization support will be reviewed later." )]
        protected override string GetXmlElementName() {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Retrieves the schema.
        /// </summary>
        /// <returns>An XmlSchema that describes the XML representation of the object that is produced by the WriteXml method and consumed by the ReadXml method.</returns>
        /// <exception cref="NotImplementedException">This configuration element cannot be serialized from/to XML, so these methods do not need to be implemented.</exception>
        [Experimental( "Any XML serialization support will be reviewed later." )]
        protected override XmlSchema GetXmlSchema() {
            throw new NotImplementedException();
        }

        #endregion

        #region configuration implementation

        /// <summary>
        /// Gets or sets the start position of the new dialog.
        /// </summary>
        /// <value>The initial position of the dialog before it is displayed.</value>
        public DialogStartPosition StartPosition {
            get { return m_StartPosition; }
            set { m_StartPosition = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DialogConfiguration"/> should response (in case of a message box) for closing the dialog.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the dialog should close after a button response; otherwise, <c>false</c>.
        /// </value>
        public bool AutomaticCloseOnButtonClick {
            get { return m_AutomaticCloseOnButtonClick; }
            set { m_AutomaticCloseOnButtonClick = value; }
        }

        #endregion
    }
}
