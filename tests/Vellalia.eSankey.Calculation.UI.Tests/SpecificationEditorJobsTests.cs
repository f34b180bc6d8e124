/*
 * Tests user-defined specifications on the mixer. Specifications are saved directly through
 * IProcessSpecificationRepository, and then either calculate runs or the specify action opens the
 * modal editor, which the Editor handler answers on RunWithDialogs' timer. The handler applies the
 * test's edit to the editor's SpecificationControl and closes it with a consistency check. Results
 * are read back as computed flows or captured values. The last test calls ModelValidation
 * directly, without a host.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CalculationHostExample;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items;
using Vellalia.eSankey.Calculation.Engine.Engine;
using Vellalia.eSankey.Calculation.UI.Dialogs;
using Vellalia.eSankey.Calculation.UI.Integration;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification;
using Vellalia.eSankey.Plugin.Contract.UserInterface.Actions;
using Xunit;

namespace Vellalia.eSankey.Calculation.UI.Tests
{
    /// <summary>
    /// The jobs of the specification editor on the example host's document: the mixer passes on
    /// part of the 100 kg of water it receives.
    /// </summary>
    public class SpecificationEditorJobsTests
    {
        private const string Calculate = "vellalia.esankey.calculation.calculate";
        private const string Specify = "vellalia.esankey.calculation.specifyProcess";

        /// <summary>
        /// An in/out item of the mixer's water as the editor creates it (Manual, value 0, no value
        /// typed in), or with the expression the formula bar stores.
        /// </summary>
        private static InOutItem Item(HostedPlugin hosted, string id, InMemoryDocument.Arrow arrow, string expression = "")
        {
            // The cell type is Expression only when an expression is given, and Manual otherwise.
            // The link group id is the arrow's id converted by HostIds.ToCalculation, and
            // SaveMixer maps the item to its arrow through it.
            return new InOutItem(id, HostedPlugin.Id(hosted.Water), 0, string.Empty, new PropertyItem[0], string.Empty, new ComponentItem[0], false,
                expression.Length > 0 ? InOutCellType.Expression : InOutCellType.Manual, expression, HostIds.ToCalculation(arrow.Id));
        }

        /// <summary>
        /// Saves a user-defined specification of the mixer with the given functions, parameter K
        /// and items.
        /// </summary>
        private static void SaveMixer(HostedPlugin hosted, string functions, params InOutItem[] items)
        {
            // K starts at 0, so K * In00 yields 0 unless a value is typed. Items whose id starts
            // with "In" go on the input side and all others on the output side. ItemArrows ties
            // each item id to its arrow.
            var specification = DomainModel.ProcessSpecifications.ProcessSpecification.CreateForProcess(HostedPlugin.Id(hosted.Mixer));
            specification.DataSet.ProcessSpecificationType = ProcessSpecificationType.User_m_Defined_Functions;
            specification.DataSet.Functions = functions;
            specification.DataSet.Add(new ParameterItem("K", "K", 0, string.Empty, string.Empty));
            foreach (var item in items)
            {
                specification.DataSet.Add(item, item.Id.StartsWith("In") ? SpecificationSides.Input : SpecificationSides.Output);
                specification.Interface.ItemArrows[item.Id] = item.LinkGroupId;
            }
            hosted.Resolve<IProcessSpecificationRepository>().Save(hosted.ModelId, specification);
        }

        /// <summary>
        /// Answers each editor that opens: runs edit on its control, then checks and closes it as
        /// "Check Consistency &amp; Close" does. A refusal's message box is closed and fails the test.
        /// </summary>
        private static Func<bool> Editor(Action<SpecificationControl> edit)
        {
            // These two variables persist across ticks, because the same handler serves every tick
            // of a test.
            Form handled = null;
            var refused = false;
            return () =>
            {
                // Only visible forms count, so a closed editor that has not yet been disposed is
                // ignored.
                var forms = System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
                var form = forms.OfType<EditProcessSpecification>().FirstOrDefault();
                if (form == null)
                {
                    return false;
                }
                // If the handled editor is still open after the close attempt, it refused to
                // close. Any message box is dismissed first, and on a later tick the editor is
                // aborted and the test failed.
                if (form == handled)
                {
                    // The editor stays open once the box is closed; it is then given up unchecked.
                    var box = forms.FirstOrDefault(f => f != form);
                    if (box != null)
                    {
                        box.DialogResult = DialogResult.OK;
                        refused = true;
                    }
                    else if (refused)
                    {
                        form.Controls.OfType<SpecificationControl>().Single().DialogResult = DialogResult.Cancel;
                        form.DialogResult = DialogResult.Abort;
                        // RunWithDialogs records this exception from the tick as the test's
                        // failure.
                        throw new InvalidOperationException("The editor did not accept the specification.");
                    }
                    return false;
                }
                // The handler always returns false, so the timer stays on and a second editor
                // opened by the same test is handled as well.
                handled = form;
                var control = form.Controls.OfType<SpecificationControl>().Single();
                edit(control);
                // The close is queued with BeginInvoke so it runs after this tick handler has
                // returned.
                form.BeginInvoke((MethodInvoker)(() => control.DoClose(false)));
                return false;
            };
        }

        [Fact]
        public void Calculate_BindsManualItemsWithoutATypedValueToTheirFlows()
        {
            HostedPlugin.RunWithDialogs(() =>
            {
                using (var hosted = new HostedPlugin())
                {
                    // With 100 kg into the mixer, 0.6 × 100 = 60 kg goes to the customer.
                    SaveMixer(hosted, "Out00 = 0.6 * In00", Item(hosted, "In00", hosted.SupplyToMixer), Item(hosted, "Out00", hosted.MixerToCustomer));

                    hosted.Run(Calculate);

                    Assert.Equal(60, hosted.ComputedFlow(hosted.MixerToCustomer, hosted.Water), 6);
                    Assert.Equal(string.Empty, hosted.Mixer.Error);
                }
            });
        }

        [Fact]
        public void Calculate_ReadsTheFormulaBarsExpressionWithItsLeadingEqualsSign()
        {
            HostedPlugin.RunWithDialogs(() =>
            {
                using (var hosted = new HostedPlugin())
                {
                    // The functions text is empty, so the result comes only from the item's
                    // "=0.6*In00" expression: 60 kg.
                    SaveMixer(hosted, string.Empty, Item(hosted, "In00", hosted.SupplyToMixer), Item(hosted, "Out00", hosted.MixerToCustomer, "=0.6*In00"));

                    hosted.Run(Calculate);

                    Assert.Equal(60, hosted.ComputedFlow(hosted.MixerToCustomer, hosted.Water), 6);
                }
            });
        }

        [Fact]
        public void EditProcessSpecification_TakesATypedParameterValue()
        {
            HostedPlugin.RunWithDialogs(() =>
            {
                using (var hosted = new HostedPlugin())
                {
                    // K starts at 0, and the editor sets it to 0.4, so the customer gets 0.4 × 100
                    // = 40 kg.
                    SaveMixer(hosted, string.Empty, Item(hosted, "In00", hosted.SupplyToMixer), Item(hosted, "Out00", hosted.MixerToCustomer, "=K*In00"));

                    Assert.True(hosted.Run(Specify, hosted.Mixer).Succeeded);

                    Assert.Equal(40, hosted.ComputedFlow(hosted.MixerToCustomer, hosted.Water), 6);
                }
            }, Editor(control =>
            {
                var grid = control.Panels.OfType<DefaultParameterPanel>().Single().Controls.OfType<DataGridView>().Single();
                // The typed value goes into the first row of the parameter grid, the row for K.
                grid.Rows[0].Cells["ValueColumn"].Value = "0.4";
            }));
        }

        [Fact]
        public void EditProcessSpecification_SavesASpecificationWithAnOrdinaryInputAgain()
        {
            HostedPlugin.RunWithDialogs(() =>
            {
                using (var hosted = new HostedPlugin())
                {
                    // Only the output item is saved, so the first editor session must insert the
                    // input for the known supply flow.
                    SaveMixer(hosted, "Out00 = 0.6 * In00", Item(hosted, "Out00", hosted.MixerToCustomer));

                    Assert.True(hosted.Run(Specify, hosted.Mixer).Succeeded);
                    // The second session runs the same edit. SingleOrDefault with the Enabled
                    // check then clicks nothing if the menu item is disabled.
                    Assert.True(hosted.Run(Specify, hosted.Mixer).Succeeded);

                    Assert.Equal(60, hosted.ComputedFlow(hosted.MixerToCustomer, hosted.Water), 6);
                }
            }, Editor(control =>
            {
                // The first time, the input of the known 100 kg is inserted as a user does.
                var insert = control.Panels.OfType<DefaultInputPanel>().Single().InsertItemButton;
                insert.ShowDropDown();
                insert.DropDownItems.OfType<ToolStripMenuItem>().SingleOrDefault(i => i.Text == "Insert Known Flows" && i.Enabled)?.PerformClick();
                insert.HideDropDown();
            }));
        }

        [Fact]
        public void EditProcessSpecification_ShowsTheCalculatedFlowsOfTheItems()
        {
            // Filled in on the test thread by the editor handler and checked here after that
            // thread has been joined.
            double? shown = null;
            HostedPlugin.RunWithDialogs(() =>
            {
                using (var hosted = new HostedPlugin())
                {
                    SaveMixer(hosted, "Out00 = 0.6 * In00", Item(hosted, "In00", hosted.SupplyToMixer), Item(hosted, "Out00", hosted.MixerToCustomer));
                    hosted.Run(Calculate);

                    Assert.True(hosted.Run(Specify, hosted.Mixer).Succeeded);
                }
            }, Editor(control =>
            {
                var output = control.Panels.OfType<DefaultOutputPanel>().Single();
                // Looks up the output item by the process item id of the panel's calculation node
                // and "Out00". It stays null when the item is missing, which fails the assertion.
                shown = output.ExcelCellValues.TryGetValue(ProcessItemId.New(output.CalcNode.Id, "Out00"), out var value) ? value : (double?)null;
            }));

            // The editor shows the 60 kg produced by the calculation run just before it.
            Assert.Equal(60, shown);
        }

        [Fact]
        public void AdvancedCalculation_IsHiddenFromTheCalculationMenu()
        {
            HostedPlugin.RunWithDialogs(() =>
            {
                using (var hosted = new HostedPlugin())
                {
                    var manager = hosted.Plugin.GetManager<IActionManager>();
                    var element = manager.GetActionElements().Single(e => e.Text == "Calculation").Children
                        .Single(e => e.Action?.Id.ToString() == "vellalia.esankey.calculation.advancedCalculation");

                    // A missing visibility handler counts as visible, so this passes only if a
                    // handler exists and reports hidden.
                    Assert.False(manager.GetVisibilityHandler(element.VisibilityHandlerId)?.Visible ?? true);
                }
            });
        }

        [Fact]
        public void CheckStockReferences_ClearsEveryPlaceThatIsNoLongerAvailable()
        {
            // Two stock places point at processes that are not in the empty list of available
            // ones.
            var specification = DomainModel.ProcessSpecifications.ProcessSpecification.CreateForProcess(new ProcessId(Guid.NewGuid()));
            specification.Interface.ItemPlaces["Stock1"] = new ProcessId(Guid.NewGuid());
            specification.Interface.ItemPlaces["Stock2"] = new ProcessId(Guid.NewGuid());

            // The check reports failure and sets both places to null.
            Assert.False(ModelValidation.CheckStockReferences(new ProcessId[0], new ProcessSpecificationModel(specification), null));
            Assert.All(specification.Interface.ItemPlaces.Values, Assert.Null);
        }
    }
}
