/*
 * Marks controls whose data member carries the RequiredAttribute and checks that such controls
 * hold a value. Marking works through EnforcerBase: a tagged control is checked at registration
 * and a bound control whenever its bindings change, and a required one gets a distinct background.
 * Validate and ValidateControls walk Owner's descendants, but only tagged controls can fail. They
 * paint every failing control red, and the two differ only in what they return.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

using Ixvivex.UI.WinForms.DataBinding.Resources;

using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace Ixvivex.UI.WinForms.DataBinding.Components
{
    public class RequiredDataEnforcer : EnforcerBase
    {
        private static readonly Type RequiredAttributeType = typeof(RequiredAttribute);

        private System.ComponentModel.IContainer components;

        public RequiredDataEnforcer()
        {
            InitializeComponent();
        }

        public RequiredDataEnforcer(System.ComponentModel.IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }

        /// <summary>
        /// Each binding is checked in turn, and the control is marked once per binding whose member
        /// is required. Resolution errors from ExtractMemberInfo propagate to the caller.
        /// </summary>
        private void MarkRequiredFieldViaDataBinding(Control control)
        {
            foreach (Binding binding in control.DataBindings)
            {
                if (HasRequiredAttribute(ExtractMemberInfo(binding)))
                {
                    MarkControlAsRequired(control);
                }
            }
        }

        private void MarkRequiredField(Control control, MemberInfoIdentifier memberInfoIdentifier)
        {
            if (HasRequiredAttribute(memberInfoIdentifier))
            {
                MarkControlAsRequired(control);
            }
        }

        /// <summary>
        /// A fixed RGB background; override this method to change how a required control looks.
        /// </summary>
        protected virtual void MarkControlAsRequired(Control control)
        {
            control.BackColor = Color.FromArgb(0xff, 0xff, 0x9b);
        }

        private bool HasRequiredAttribute(MemberInfoIdentifier memberInfoIdentifier)
        {
            return HasRequiredAttribute(ExtractMemberInfo(memberInfoIdentifier));
        }

        /// <summary>
        /// Any attribute instance that is a RequiredAttribute counts, including subclasses, because
        /// the test is an `is` check.
        /// </summary>
        private static bool HasRequiredAttribute(ICustomAttributeProvider memberInfo)
        {
            bool hasRequiredAttribute = false;
            foreach (object customAttribute in memberInfo.GetCustomAttributes(RequiredAttributeType, true))
            {
                if (customAttribute is RequiredAttribute)
                {
                    hasRequiredAttribute = true;
                    break;
                }
            }

            return hasRequiredAttribute;
        }

        public override ConfigureControlFromDataBinding DatabindingControlConfigurator
        {
            get { return MarkRequiredFieldViaDataBinding; }
        }

        public override ConfigureControl ControlConfigurator
        {
            get { return MarkRequiredField; }
        }

        #region Validate

        /// <summary>
        /// A depth-first, pre-order walk over the descendants of control, not control itself. Each
        /// violator is added to the collection and turned red.
        /// </summary>
        private void Validate(Control control, ICollection<Control> collection)
        {
            foreach (Control subControl in control.Controls)
            {
                if (ViolatesRequiredData(subControl))
                {
                    collection.Add(subControl);
                    HighlightRequiredControl(subControl);
                }
                Validate(subControl, collection);
            }
        }

        /// <summary>
        /// Unlike the overload above, this one records every descendant: false for a violator, true
        /// for everything else.
        /// </summary>
        private void Validate(Control control, ICollection<ControlStatus> collection)
        {
            foreach (Control subControl in control.Controls)
            {
                if (ViolatesRequiredData(subControl))
                {
                    collection.Add(new ControlStatus(subControl, false));
                    HighlightRequiredControl(subControl);
                }
                else
                {
                    collection.Add(new ControlStatus(subControl, true));
                }
                Validate(subControl, collection);
            }

        }

        private bool ViolatesRequiredData(Control control)
        {
            // The short-circuit order means the Tag cast happens only after the type test
            // succeeds. Controls configured only through data bindings never count as violating
            // here.
            return IsDesiredControl(control) && control.Tag is MemberInfoIdentifier && HasRequiredAttribute((MemberInfoIdentifier)control.Tag) && !ControlHasValue(control);
        }

        /// <summary>
        /// Owner must be set before this is called. The result lists only the violating controls,
        /// in walk order.
        /// </summary>
        public ICollection<Control> Validate()
        {
            List<Control> violatedControls = new List<Control>();
            Validate(Owner, violatedControls);

            return violatedControls;
        }

        /// <summary>
        /// The list holds an entry for every descendant of Owner, whether it passes or fails.
        /// </summary>
        public IEnumerable<ControlStatus> ValidateControls()
        {
            IList<ControlStatus> violatedControls = new List<ControlStatus>();
            Validate(Owner, violatedControls);

            return violatedControls;
        }

        #endregion

        /// <summary>
        /// Text boxes and combo boxes have a value when their Text is non-empty. Every other
        /// control type counts as empty, so a required tagged control of another type always fails.
        /// </summary>
        protected virtual bool ControlHasValue(Control control)
        {
            if (control is TextBoxBase)
            {
                return !String.IsNullOrEmpty(control.Text);
            }
            else if (control is ComboBox)
            {
                return !String.IsNullOrEmpty(control.Text);
            }

            return false;
        }

        /// <summary>
        /// Red replaces the background set by MarkControlAsRequired, and nothing here restores it.
        /// </summary>
        public virtual void HighlightRequiredControl(Control control)
        {
            control.BackColor = Color.Red;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }

        #endregion
    }
}
