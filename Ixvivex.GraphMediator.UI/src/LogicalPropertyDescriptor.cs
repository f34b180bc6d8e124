/*
 * Exposes a property of a logical object as a property of the graphical object that carries it, so
 * code inspecting a graphical object reads and edits its logical element's values. Each
 * per-component member casts the component to IGraphicalObject and forwards to the wrapped
 * descriptor with its LogicalElement. Type and read-only queries pass straight through.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Ixvivex.GraphMediator.UI
{
    public class LogicalPropertyDescriptor : PropertyDescriptor
    {
        #region Member Variables

        private readonly PropertyDescriptor
            m_LogicalObjectDescriptor;

        #endregion Member Variables

        #region Construction & Destruction

        /// <summary>
        /// The base copy constructor takes the name and attributes from the wrapped descriptor; the
        /// field keeps the descriptor itself for forwarding.
        /// </summary>
        public LogicalPropertyDescriptor(PropertyDescriptor logicalObjectDescriptor)
            : base(logicalObjectDescriptor)
        {
            m_LogicalObjectDescriptor = logicalObjectDescriptor;
        }

        #endregion Construction & Destruction

        #region Attribute

        private AttributeCollection m_Attributes;

        public override AttributeCollection Attributes
        {
            get
            {
                // Built once on first access and cached, so later changes to the wrapped
                // descriptor's attributes are not picked up.
                if (m_Attributes == null)
                {
                    // One extra slot: a wrapped property with 3 attributes gives an array of 4,
                    // the copies filling indexes 1 to 3 and the "Logical Properties" category
                    // taking index 0.
                    Attribute[] attributes = new Attribute[LogicalObjectDescriptor.Attributes.Count + 1];
                    LogicalObjectDescriptor.Attributes.CopyTo(attributes, 1);
                    attributes[0] = new CategoryAttribute("Logical Properties");
                    m_Attributes = new AttributeCollection(attributes);
                }
                return m_Attributes;
            }
        }

        #endregion Attribute

        #region PropertyDescriptor

        protected PropertyDescriptor LogicalObjectDescriptor
        {
            get { return m_LogicalObjectDescriptor; }
        }

        public override bool CanResetValue(object component)
        {
            // The cast throws InvalidCastException for a component that is not an
            // IGraphicalObject, and a null component fails when LogicalElement is read; the same
            // holds for each forwarding method below.
            IGraphicalObject graphicalObject = (IGraphicalObject) component;
            return LogicalObjectDescriptor.CanResetValue(graphicalObject.LogicalElement);
        }

        public override Type ComponentType
        {
            // Reports the logical object's type, not the graphical object type the component
            // arguments are cast to.
            get { return LogicalObjectDescriptor.ComponentType; }
        }

        public override object GetValue(object component)
        {
            IGraphicalObject graphicalObject = (IGraphicalObject) component;
            return LogicalObjectDescriptor.GetValue(graphicalObject.LogicalElement);
        }

        public override bool IsReadOnly
        {
            get { return LogicalObjectDescriptor.IsReadOnly; }
        }

        public override Type PropertyType
        {
            get { return LogicalObjectDescriptor.PropertyType; }
        }

        public override void ResetValue(object component)
        {
            IGraphicalObject graphicalObject = (IGraphicalObject) component;
            LogicalObjectDescriptor.ResetValue(graphicalObject.LogicalElement);
        }

        public override void SetValue(object component, object value)
        {
            IGraphicalObject graphicalObject = (IGraphicalObject) component;
            LogicalObjectDescriptor.SetValue(graphicalObject.LogicalElement, value);
        }

        public override bool ShouldSerializeValue(object component)
        {
            IGraphicalObject graphicalObject = (IGraphicalObject) component;
            return LogicalObjectDescriptor.ShouldSerializeValue(graphicalObject.LogicalElement);
        }

        #endregion PropertyDescriptor
    }
}
