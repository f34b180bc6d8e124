/*
 * Runs each test inside TestWorkbench.Run and takes services from the running workbench. It checks
 * the grouping table editor's rows, painting and ungrouping, the command that shows a table
 * editor, and the columns the type resolver builds from a class's properties. The table id
 * "ixvivex.ui.editors.tests.table" names a configuration that the test bundle supplies.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.TableEditor;
using Ixvivex.UI.TableEditor.Grouping;
using Xunit;

namespace Ixvivex.UI.Editors.Tests
{
    /// <summary>
    /// The table editor.
    /// </summary>
    public class TableEditorTests
    {
        [Fact]
        public void TheGroupingTableEditorShowsGroupRowsWithNameAndCountInTheColorsOfItsTheme()
        {
            TestWorkbench.Run(window =>
            {
                // The first id picks the editor kind and the second the table configuration.
                var editor = TestWorkbench.Get<ITableEditorFactory>().CreateTableEditor<IGroupingTableEditor>("ixvivex.ui.groupingTableEditor", "ixvivex.ui.editors.tests.table");
                using (var form = new Form { Width = 400, Height = 300 })
                {
                    form.Controls.Add((Control)editor);
                    // The form is shown before binding so the grid has a window and a size for the
                    // drawing and display rectangles used below.
                    form.Show();
                    editor.DataSource = new BindingList<Gadget>
                    {
                        new Gadget { Name = "b1", Category = "B" },
                        new Gadget { Name = "a1", Category = "A", Active = true },
                        new Gadget { Name = "a2", Category = "A" }
                    };
                    DataGridView grid = TestWorkbench.Find<DataGridView>((Control)editor);
                    // Three Gadget properties give exactly one text box column and one check box
                    // column.
                    Assert.Equal(new[] { "TextBoxColumnType", "CheckBoxColumnType" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.GetType().Name));

                    editor.SetGroupOn("Category");
                    object[] rows = grid.Rows.Cast<DataGridViewRow>().Select(row => row.DataBoundItem).ToArray();
                    // Grouping on Category puts group A before B even though b1 came first in the
                    // data source, and each group row comes before its own items.
                    Assert.Equal(new object[] { "A", "a1", "a2", "B", "b1" }, rows.Select(row => row is IGroupRow ? ((IGroupRow)row).Value : ((Gadget)row).Name));
                    // The group rows count 2 items for A and 1 for B.
                    Assert.Equal(new[] { 2, 1 }, rows.OfType<IGroupRow>().Select(group => group.Count));

                    // A group row is painted across the row in the color of the group row style.
                    using (var bitmap = new Bitmap(grid.Width, grid.Height))
                    {
                        grid.DrawToBitmap(bitmap, new Rectangle(0, 0, grid.Width, grid.Height));
                        grid.DrawToBitmap(bitmap, new Rectangle(0, 0, grid.Width, grid.Height));
                        // Rows run A, a1, a2, B, b1, so index 3 is group B; the pixel 10 left of
                        // its right edge and 3 below its top must be orange, showing the fill
                        // spans the row.
                        Rectangle groupRow = grid.GetRowDisplayRectangle(3, false);
                        Assert.Equal(Color.Orange.ToArgb(), bitmap.GetPixel(groupRow.Right - 10, groupRow.Top + 3).ToArgb());
                    }

                    editor.RemoveGrouping();
                    // Ungrouping returns to data-source order with no group rows; the grid's
                    // new-row placeholder is skipped because it has no Gadget.
                    Assert.Equal(new[] { "b1", "a1", "a2" }, grid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow).Select(row => ((Gadget)row.DataBoundItem).Name));
                }
            });
        }

        [Fact]
        public void TheShowTableEditorCommandBuildsTheNamedTableEditor()
        {
            TestWorkbench.Run(window =>
            {
                // The command is found by id, and its tableEditorId parameter names the grouping
                // editor to build.
                ICommand command = TestWorkbench.Get<ICommandService>().GetCommand("ixvivex.ui.tableEditor.internal.commands.showTableEditor");
                var arguments = CommandExecutionArguments.CreateWithSingleParameterArguments(this, new Parameter("tableEditorId", "ixvivex.ui.groupingTableEditor"));
                Assert.True(command.Execute(arguments).Succeeded);
            });
        }

        [Fact]
        public void TheTypeResolverBuildsATextBoxColumnForAStringAndACheckBoxColumnForABoolProperty()
        {
            TestWorkbench.Run(window =>
            {
                var factory = TestWorkbench.Get<ITableEditorFactory>();
                // Resolver is read by reflection from the factory's concrete type.
                var resolver = (ITableEditorTypeResolver)factory.GetType().GetProperty("Resolver").GetValue(factory, null);
                ITableEditorColumn[] columns = resolver.GetColumns(typeof(Switch)).ToArray();
                // Label and On must give one column each, in this order, the string as a text box
                // and the bool as a check box.
                Assert.Equal(new[] { "Label", "On" }, columns.Select(c => c.PropertyRef));
                Assert.Equal(new[] { "TextBoxColumnType", "CheckBoxColumnType" }, columns.Select(c => c.GetType().Name));
            });
        }

        public class Switch
        {
            public string Label { get; set; }

            public bool On { get; set; }
        }
    }
}
