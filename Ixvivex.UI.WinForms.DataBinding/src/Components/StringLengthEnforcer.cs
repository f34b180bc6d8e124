/*
 * Caps text input length for text boxes and combo boxes from the StringLengthAttribute on their
 * data member. EnforcerBase calls SetStringLengthLimitationFromTag for tagged controls and
 * SetStringLengthLimitationFromDataBindingIfPossible when a control's bindings change. Both go
 * through TryGetMaxLength and then SetMaxLength.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Windows.Forms;
using System.Reflection;

namespace Ixvivex.UI.WinForms.DataBinding.Components
{
    public class StringLengthEnforcer : EnforcerBase
    {
        private static readonly Type StringLengthAttributeType = typeof(StringLengthAttribute);

        private System.ComponentModel.IContainer components;

        public StringLengthEnforcer()
        {
            InitializeComponent();
        }

        public StringLengthEnforcer(System.ComponentModel.IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }

        /// <summary>
        /// Limits configuration to text boxes and combo boxes. RegisterControl still recurses into
        /// the children of other controls.
        /// </summary>
        protected override bool IsDesiredControl(Control control)
        {
            return control is TextBoxBase || control is ComboBox;
        }

        protected void SetStringLengthLimitationFromTag(Control control, MemberInfoIdentifier memberInfoIdentifier)
        {
            int maxLength;
            if(TryGetMaxLength(ExtractMemberInfo(memberInfoIdentifier), out maxLength))
            {
                SetMaxLength(control, maxLength);
            }            
        }

        /// <summary>
        /// Only bindings to the Text property count, and the smallest limit among them wins. For
        /// example, two Text bindings limited to 50 and 30 give MaxLength 30. If no binding yields
        /// a limit, MaxLength is left unchanged.
        /// </summary>
        protected void SetStringLengthLimitationFromDataBindingIfPossible(Control control)
        {
            int maxLength = int.MaxValue;

            foreach (Binding binding in control.DataBindings)
            {
                if (binding.PropertyName != "Text")
                    continue;

                int tmpMaxLength;
                if (TryGetMaxLength(ExtractMemberInfo(binding), out tmpMaxLength) && tmpMaxLength < maxLength)
                {
                    maxLength = tmpMaxLength;
                }
            }

            if (maxLength < int.MaxValue)
            {
                SetMaxLength(control, maxLength);
            }
        }

        /// <summary>
        /// Takes the smallest MaximumLength among the StringLength attributes. When there is none,
        /// it returns false and leaves maxLength at int.MaxValue.
        /// </summary>
        protected static bool TryGetMaxLength(MemberInfo member, out int maxLength)
        {
            maxLength = int.MaxValue;
            bool hasMaxLength = false;
            foreach (object customAttribute in member.GetCustomAttributes(StringLengthAttributeType, true))
            {
                StringLengthAttribute lengthAttribute = customAttribute as StringLengthAttribute;
                if (lengthAttribute != null && lengthAttribute.MaximumLength < maxLength)
                {
                    maxLength = lengthAttribute.MaximumLength;
                    hasMaxLength = true;
                }
            }

            return hasMaxLength;
        }

        /// <summary>
        /// Returns false for control types it cannot limit; the callers here ignore the result.
        /// </summary>
        protected virtual bool SetMaxLength(Control control, int maxLength)
        {
            if (control is TextBoxBase)
            {
                (control as TextBoxBase).MaxLength = maxLength;
            }
            else if (control is ComboBox)
            {
                (control as ComboBox).MaxLength = maxLength;
            }
            else
            {
                return false;
            }

            return true;
        }

        public override ConfigureControlFromDataBinding DatabindingControlConfigurator
        {
            get { return SetStringLengthLimitationFromDataBindingIfPossible; }
        }

        public override ConfigureControl ControlConfigurator
        {
            get { return SetStringLengthLimitationFromTag; }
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
