using System.Windows.Forms;
using Vellalia.eSankey.Calculation.DomainModel.Entries;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    /// <summary>
    /// A row of the entry search list: the entry's name and unit.
    /// </summary>
    public class MaterialListViewItem : ListViewItem
    {
        private IEntry m_Material;

        public IEntry Material
        {
            get => m_Material;
            set
            {
                m_Material = value;
                SubItems.Clear();
                Text = value?.Name ?? string.Empty;
                SubItems.Add(value?.UnitName ?? string.Empty);
            }
        }
    }
}
