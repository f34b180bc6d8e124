using System.ComponentModel;
using System.Windows.Forms;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.WinForms.Utilities.DataBinding
{
    /// <summary>
    /// Provides all properties and methods of the  <see cref="System.Windows.Forms.BindingSource">BindingSource</see> class & inherits from
    /// <see cref="Ixvivex.Core.Utilities.IBindingSource">IBindingSource interface</see>.
    /// </summary>
    public interface IWinFormsBindingSource : IBindingSource, System.ComponentModel.IBindingListView, System.ComponentModel.ICancelAddNew, System.ComponentModel.ITypedList, System.ComponentModel.ISupportInitializeNotification
    {
        /// <summary>
        /// Returns an instance of <see cref="System.Windows.Forms.BindingSource">BindingSource</see>.
        /// </summary>
        /// <returns>Corresponding win forms BindingSource instance.</returns>
        BindingSource ToWinFormsBindingSource();
    }
}
