using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ixvivex.UI.TableEditor.Grouping;
using Ixvivex.UI.TableEditor.Internal;
using Ixvivex.UI.TableEditor.Internal.Grouping.Component;
using Xunit;
using Xunit.Abstractions;

namespace Ixvivex.UI.Editors.Tests
{
    public class ScratchTests
    {
        private readonly ITestOutputHelper m_Output;
        public ScratchTests(ITestOutputHelper output) { m_Output = output; }

        [Fact]
        public void Scratch()
        {
            using (var form = new Form { Width = 400, Height = 300 })
            {
                var grid = new ExtendedDataGridView { Dock = DockStyle.Fill };
                var grouper = new DataGridViewGrouper(grid) { SortOrder = SortOrder.Ascending };
                grouper.DisplayGroup += (s, e) => e.BackColor = Color.Orange;
                form.Controls.Add(grid);
                form.Show();
                grid.DataSource = new BindingList<Gadget>
                {
                    new Gadget { Name = "b1", Category = "B" },
                    new Gadget { Name = "a1", Category = "A", Active = true },
                    new Gadget { Name = "a2", Category = "A" }
                };
                grouper.SetGroupOn("Category");
                grouper.ShowGroupButton(new GroupButtonConfiguration());
                Application.DoEvents();
                foreach (DataGridViewRow row in grid.Rows) m_Output.WriteLine(row.Index + " " + row.DataBoundItem);
                foreach (DataGridViewColumn c in grid.Columns) m_Output.WriteLine("col " + c.Name + " " + c.GetType().Name);
                using (var bitmap = new Bitmap(grid.Width, grid.Height))
                {
                    grid.DrawToBitmap(bitmap, new Rectangle(0, 0, grid.Width, grid.Height));
                    Rectangle r = grid.GetRowDisplayRectangle(3, false);
                    m_Output.WriteLine("rect " + r + " px " + bitmap.GetPixel(r.Right - 40, r.Top + 3) + " px2 " + bitmap.GetPixel(r.Left + 5, r.Top + 3));
                    bitmap.Save("/tmp/grid.png");
                }
                grid.Sort(grid.Columns["Name"], ListSortDirection.Descending);
                foreach (DataGridViewRow row in grid.Rows) m_Output.WriteLine("sorted " + row.Index + " " + row.DataBoundItem);
                grouper.RemoveGrouping();
                foreach (DataGridViewRow row in grid.Rows) m_Output.WriteLine("after " + row.Index + " " + row.DataBoundItem);
            }
            Assert.True(false);
        }
    }
}
