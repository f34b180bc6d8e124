/*
 * Builds a three-process document with one 100 kg manual water flow and connects it to an
 * InMemoryPluginHost over a WinForms window. The calculation plug-in's actions are then driven
 * from a list box. The plug-in is initialized only when the form's handle is created, so the
 * handle the host hands out already exists. The run button executes the chosen action with the
 * document id and the chosen process id as parameters. Both handlers refresh the text box from the
 * document's lists.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vellalia.eSankey.Calculation.UI.Integration;
using Vellalia.eSankey.Plugin.Contract.UserInterface.Actions;
using Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents;

namespace CalculationHostExample
{
    /// <summary>
    /// Opens a window on a small document (a supply that delivers 100 kg of water to a mixer, which
    /// passes flows on to a customer), loads the calculation plug-in, lists its actions and runs
    /// the one picked for the document and the picked process; an action the host hides is listed
    /// as not in the menu. The window shows the flows and the process errors after each action.
    /// Edit the mixer's specification, then calculate.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            var document = new InMemoryDocument();
            var mass = document.AddUnitType("Mass", "kg");
            var water = document.AddEntry("Water", mass, "#1E90FF");
            var supply = document.AddProcess("Supply");
            var mixer = document.AddProcess("Mixer");
            var customer = document.AddProcess("Customer");
            document.AddFlow(document.Connect(supply, mixer, "Supply to mixer"), water, 100);
            document.Connect(mixer, customer, "Mixer to customer");
            document.SelectedEntry = water.Id;

            var form = new Form { Text = "Calculation host example", ClientSize = new Size(640, 420) };
            var actions = new ListBox { Dock = DockStyle.Left, Width = 260 };
            var processes = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            var output = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both };
            var run = new Button { Dock = DockStyle.Bottom, Text = "Run action" };
            processes.Items.AddRange(document.Processes.Select(p => p.Name).ToArray());
            // Index 1 selects Mixer, the second process added. The combo box indices match
            // document.Processes because the items were added in that order, and the run handler
            // depends on that match.
            processes.SelectedIndex = 1;
            // Docking lays out controls from the last added to the first. So the list box takes
            // the left edge, the button and combo box take the bottom and top, and the text box
            // fills what remains.
            form.Controls.Add(output);
            form.Controls.Add(processes);
            form.Controls.Add(run);
            form.Controls.Add(actions);

            var host = new InMemoryPluginHost(document, form);
            // The plug-in is disposed when Application.Run returns, which happens once the form is
            // closed.
            using (var plugin = new CalculationPlugin())
            {
                form.HandleCreated += (sender, args) =>
                {
                    plugin.Initialize(host);
                    var manager = plugin.GetManager<IActionManager>();
                    // Flattens one level: each top-level element plus its direct children, with a
                    // null Children treated as empty. Only elements that carry an action are kept,
                    // and deeper levels are not listed.
                    foreach (var element in manager.GetActionElements()
                                 .SelectMany(e => new[] { e }.Concat(e.Children ?? new ActionElement[0]))
                                 .Where(e => e.Action != null))
                    {
                        // An element counts as hidden only when it names a visibility handler
                        // whose Visible is false. Elements without a handler are listed as
                        // visible.
                        actions.Items.Add(new ActionItem(element, element.VisibilityHandlerId != null && !manager.GetVisibilityHandler(element.VisibilityHandlerId).Visible));
                    }
                    // With no actions in the list, index 0 does not exist and this assignment
                    // throws.
                    actions.SelectedIndex = 0;
                    output.Text = Describe(document);
                };
                run.Click += (sender, args) =>
                {
                    // The click does nothing when no action is selected.
                    if (!(actions.SelectedItem is ActionItem item))
                    {
                        return;
                    }
                    var parameters = new System.Collections.Generic.Dictionary<string, object>
                    {
                        { ActionParameterKeys.Document, document.Id },
                        { ActionParameterKeys.ProcessId, document.Processes[processes.SelectedIndex].Id }
                    };
                    // The container receives the element itself together with the document and
                    // process ids under the contract's parameter keys.
                    item.Element.Action.Execute(new ActionParameterContainer(item.Element, parameters));
                    output.Text = Describe(document);
                };
                Application.Run(form);
            }
        }

        private static string Describe(InMemoryDocument document)
        {
            // Lists flows arrow by arrow in arrow order, then the processes with a non-empty
            // error. First throws if a flow names an entry that is not in the document.
            var lines = document.Arrows.SelectMany(a => document.Flows.Where(f => f.ArrowId == a.Id).Select(f =>
                $"{a.Name}: {document.Entries.First(e => e.Id == f.EntryId).Name} {f.Quantity.Quantity} ({f.Source})"))
                .Concat(document.Processes.Where(p => p.Error.Length > 0).Select(p => $"{p.Name}: {p.Error}"));
            return string.Join(Environment.NewLine, lines);
        }

        private class ActionItem
        {
            public ActionItem(ActionElement element, bool hidden)
            {
                Element = element;
                Hidden = hidden;
            }

            public ActionElement Element { get; }

            public bool Hidden { get; }

            public override string ToString()
            {
                // Double-click elements are shown by their action's description; all other
                // elements use their own text.
                return (Hidden ? "Not in the menu: " : string.Empty) +
                       (Element.Type == ActionElementType.DoubleClick ? "Double click: " + Element.Action.Description : Element.Text);
            }
        }
    }
}
