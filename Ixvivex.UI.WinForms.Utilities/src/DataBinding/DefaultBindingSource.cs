using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.WinForms.Utilities.DataBinding
{
	/// <summary>
	/// Represents a source of data for binding.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The Ixvivex UI <see cref="DefaultBindingSource"/> component is a drop-in replacement for the .NET
	/// <see cref="BindingSource"/> that can also be used through the <see cref="IBindingSource"/> interface.
	/// </para>
	/// <para>
	/// The data source of a binding can be a list, or one or more properties on an object.
	/// This data source is the source of data values displayed through the control
	/// and is the destination of values entered in the control, if the source is accessed
	/// in read/write mode.
	/// </para>
	/// <para>
	/// There are two ways to bind a data source to the control: programmatically and with
	/// the Windows Forms Designer.
	/// </para>
	/// </remarks>
    [SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
    [SuppressMessage("Microsoft.Design", "CA1039:ListsAreStronglyTyped")]
	public class DefaultBindingSource : BindingSource, IWinFormsBindingSource
	{
        /// <summary>
        /// Converts this instance to a Windows Forms <see cref="BindingSource"/>. Since this class
        /// already inherits from <see cref="BindingSource"/> this method returns itself.
        /// </summary>
        public BindingSource ToWinFormsBindingSource()
        {
            return this;
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }

        /// <summary>
        /// The IBindingSource members are implemented explicitly and only forward to the inherited
        /// BindingSource members, so calls through the interface and through the class act on the
        /// same state.
        /// </summary>
        bool IBindingSource.RaiseListChangedEvents
        {
            get
            {
                return RaiseListChangedEvents;
            }
            set
            {
                RaiseListChangedEvents = value;
            }
        }

        bool IBindingSource.IsBindingSuspended
        {
            get
            {
                return IsBindingSuspended;
            }
        }

        /// <summary>
        /// Binding stays suspended until ResumeBinding is called; IsBindingSuspended reflects that
        /// state.
        /// </summary>
        void IBindingSource.SuspendBinding()
        {
            SuspendBinding();
        }

        void IBindingSource.ResumeBinding()
        {
            ResumeBinding();
        }

        /// <summary>
        /// Pass true when the set of item properties changed, not only their values, so bound
        /// controls rebuild their fields.
        /// </summary>
        void IBindingSource.ResetBindings(bool metadataChanged)
        {
            ResetBindings(metadataChanged);
        }
    }
}
