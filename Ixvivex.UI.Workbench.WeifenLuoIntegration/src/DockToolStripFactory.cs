/*
 * Builds WinForms tool strips and their items from the actions that the action service supplies
 * for a context. The toolbar-building entry points all go through FillStrip. It picks the root
 * actions, merges the caller's parameters into them and passes them to
 * CreateToolBarItemsFromActions. That step sorts the actions by OrderIndex, evaluates enabled and
 * visible state against a shared activated context and creates each item. An item comes from a
 * data link chosen by the action's parameters or style. CreateToolStrip for a toolbar part also
 * binds the resulting DockToolStrip to that part and adds the part's actions to it, while
 * CreateToolbarItems builds on a throwaway strip and copies its items out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.DataBinding;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Actions;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration
{
    /// <summary>
    /// Creates dock tool strips for toolbar parts and fills tool strips with items created from the
    /// registered actions.
    /// </summary>
    [ComponentAttribute(typeof(IToolbarFactory), typeof(DockToolStripFactory),
        "ixvivex.ui.workbench.weifenLuoIntegration.dockToolStripFactory", "ixvivex.ui.workbench.weifenLuoIntegration")]
    internal sealed partial class DockToolStripFactory : IToolbarFactory
    {
        /// <summary/>
        private readonly IActionService m_ActionService;

        /// <summary/>
        private readonly IDataBindingService m_DataBindingService;

        /// <summary/>
        private readonly IContextService m_ContextService;

        /// <summary/>
        private readonly ISelectionService m_SelectionService;

        /// <summary/>
        private readonly IIconResourceService m_IconResourceService;

        /// <summary/>
        public DockToolStripFactory(IActionService actionService, IIconResourceService iconService,
            IDataBindingService dataBindingService, IContextService contextService,
            ISelectionService selectionService)
        {
            // The services are stored as given, without null checks; each is used only when a
            // strip or item is built.
            m_ActionService = actionService;
            m_IconResourceService = iconService;
            m_DataBindingService = dataBindingService;
            m_ContextService = contextService;
            m_SelectionService = selectionService;
        }

        #region IToolbarFactory Members

        /// <inheritdoc/>
        public ToolStrip CreateToolStrip(IToolbarPart toolbarPart)
        {
            // Clear toolbar parts that were published before e.g. to recycle toolbar parts which were used before:
            toolbarPart.Clear();
            // The strip is filled using the part's TypeId as the context and is bound to the part
            // inside CreateDockToolStrip. The part is only cleared beforehand, so a recycled part
            // starts empty.
            DockToolStrip toolStrip = CreateDockToolStrip(toolbarPart);
            toolStrip.Name = toolbarPart.Id;
            toolbarPart.Widget = toolStrip;
            // Create the actions to be added to the toolbar:
            IAction[] actions = m_ActionService.CreateActions(toolbarPart.TypeId);
            foreach (IAction action in actions)
            {
                toolbarPart.Add(action);
            }
            return toolStrip;
        }

        /// <inheritdoc/>
        public T CreateToolbar<T>(object context, ToolbarType toolbarType) where T : ToolStrip, new()
        {
            T toolStrip = new T();
            FillStrip(toolStrip, toolbarType, context, null);
            // The name embeds the context's string form. A context "editor" gives
            // "GeneratedToolBar_editor", and a null context gives "GeneratedToolBar_".
            toolStrip.Name = string.Format("GeneratedToolBar_{0}", context);
            return toolStrip;
        }

        /// <inheritdoc/>
        public ToolStripItem[] CreateToolbarItems(object context, params IParameter[] parameters)
        {
            if (context == null) throw new ArgumentNullException("context");
            ToolStrip toolStrip = CreateToolStrip();
            // UnAssigned gives the menu-like style in ApplyVisualStyle: a hidden grip and a
            // stretched strip.
            FillStrip(toolStrip, ToolbarType.UnAssigned, context, null, parameters);
            
            ToolStripItem[] toolStripItems = new ToolStripItem[toolStrip.Items.Count];
            // The array holds the same item objects that the strip's Items collection still holds.
            toolStrip.Items.CopyTo(toolStripItems, 0);

            return toolStripItems;
        }

        /// <inheritdoc/>
        public ToolStripItem[] CreateToolbarItems(IEnumerable contexts, params IParameter[] parameters)
        {
            if (contexts == null) throw new ArgumentNullException("contexts");
            // The contexts collection is passed as the context itself, while its greatest common
            // type selects the type-based overloads of the action service.
            Type greatestCommonType = Utils.GetGreatestCommonType(contexts);
            ToolStrip toolStrip = CreateToolStrip();
            FillStrip(toolStrip, ToolbarType.UnAssigned, contexts, greatestCommonType, parameters);
            
            ToolStripItem[] toolStripItems = new ToolStripItem[toolStrip.Items.Count];
            toolStrip.Items.CopyTo(toolStripItems, 0);
            return toolStripItems;
        }

        /// <summary/>
        private DockToolStrip CreateDockToolStrip(IToolbarPart toolbarPart)
        {
            DockToolStrip toolStrip = new DockToolStrip();
            // The strip is filled before Configure. Configure on DockToolStrip throws if it is
            // called a second time, so each DockToolStrip passes through here once.
            FillStrip(toolStrip, toolbarPart.ToolbarType, toolbarPart.TypeId, null);
            toolStrip.Configure(toolbarPart);
            return toolStrip;
        }

        /// <summary/>
        private void FillStrip(ToolStrip strip, ToolbarType toolbarType, object context, Type greatestCommonType, params  IParameter[] parameters)
        {
            List<IAction> roots;
            // For menus, the action service supplies the roots directly. For every other type,
            // roots are the actions whose ParentId is not the Id of another action in the same
            // set.
            if (toolbarType == ToolbarType.Menu)
            {
                roots = greatestCommonType == null ?
                    new List<IAction>(m_ActionService.CreateRootActions(context, parameters))
                        : new List<IAction>(m_ActionService.CreateRootActions(greatestCommonType, context, parameters));
            }
            else
            {
                IAction[] allActions = greatestCommonType == null ? 
                                        m_ActionService.CreateActions(context, parameters) 
                                        : m_ActionService.CreateActions(greatestCommonType, context, parameters);
                IDictionary<string, IAction> allActionsById = GetActionsById(allActions);
                // For example, with A (ParentId "x") and B (ParentId "A"), only A is a root,
                // because no action has the Id "x".
                roots = allActionsById.Values.Where(action => !allActionsById.ContainsKey(action.ParentId)).ToList();
            }
            foreach (IAction action in roots)
            {
                // Caller parameters override the action's own parameters that share an Id. For
                // example, action parameters {p1, p2} and caller parameters {p2'} give {p1, p2'};
                // caller parameters with new Ids are appended.
                List<IParameter> noneOverlyingParameters = new List<IParameter>(action.Parameters);
                foreach (IParameter param in parameters)
                {
                    if (noneOverlyingParameters.Exists(ap => ap.Id == param.Id))
                    {
                        noneOverlyingParameters.RemoveAll(ap => ap.Id == param.Id);
                    }
                }
                action.Parameters = noneOverlyingParameters.Concat(parameters).ToArray();
            }
            // Only the roots are turned into items here.
            CreateToolBarItemsFromActions(strip, toolbarType, context, greatestCommonType, roots);
        }

        /// <summary/>
        private void CreateToolBarItemsFromActions(ToolStrip strip, ToolbarType toolbarType, object context, Type greatestCommonType, List<IAction> actions)
        {
            // With no actions, nothing is added and ApplyVisualStyle is not applied, so the strip
            // keeps its default grip and stretch.
            if (actions.Count > 0)
            {
                // List.Sort is not stable, so actions with equal OrderIndex may come out in any
                // order.
                actions.Sort(CompareActionsBySortOrder);
                IContext toolbarContext = ActivateContextForToolbarContext(context);

                foreach (IAction action in actions)
                {
                    // The state is evaluated against the toolbar context activated just above. It
                    // is assigned after the item is created, so it overrides what
                    // CreateToolbarItem set.
                    bool enabled = InvokeEnabledFor(action, toolbarContext);
                    bool visible = InvokeVisibleFor(action, toolbarContext);

                    // Without a common type, the public overload derives one from the context's
                    // instance type.
                    ToolStripItem item = greatestCommonType == null ? CreateToolbarItem(action, context, toolbarType, strip) : 
                                                                      CreateToolbarItem(action, context, greatestCommonType, toolbarType, strip);
                    item.Enabled = enabled;
                    item.Visible = visible;
                    strip.Items.Add(item);
                }
                ApplyVisualStyle(strip, toolbarType);
            }
        }

        /// <summary/>
        private IContext ActivateContextForToolbarContext(object toolbarContext)
        {
            // Keyed by the class name, so every fill shares one context once active; it is
            // activated again with the current caller's toolbar context.
            if (m_ContextService.IsActive(GetType().Name))
            {
                // Reactivating the existing context replaces its toolbar context with the one from
                // the current call.
                IContext activeContext = m_ContextService.GetActiveContext(GetType().Name);
                activeContext.Activate(toolbarContext);
                return activeContext;
            }
            // Undo and redo are turned off for the new context.
            IContext context = new Context(GetType().Name, m_ContextService)
            {
                UndoRedoEnabled = false
            };
            context.Activate(toolbarContext);
            return context;
        }

        /// <summary/>
        private static Dictionary<string, IAction> GetActionsById(IEnumerable<IAction> actions)
        {
            Dictionary<string, IAction> actionsById = new Dictionary<string, IAction>();
            foreach (IAction action in actions)
            {
                // Dictionary.Add throws ArgumentException on a repeated action Id and
                // ArgumentNullException on a null Id, so action Ids must be unique and set.
                actionsById.Add(action.Id, action);
            }
            return actionsById;
        }

        /// <summary/>
        private static int CompareActionsBySortOrder(IAction first, IAction second)
        {
            // The order is ascending: OrderIndex 10 sorts before 20.
            return first.OrderIndex.CompareTo(second.OrderIndex);
        }

        /// <summary>
        /// Creates a toolbar item for the given action and context, using the instance type of the context.
        /// </summary>
        public ToolStripItem CreateToolbarItem(IAction action, object context, ToolbarType toolBarType, System.Windows.Forms.ToolStrip strip)
        {
            // The context's instance type stands in for the greatest common type, so
            // single-context callers use the same path as multi-context ones.
            Type greatestCommonType = GetTypeExtensionMethods.GetInstanceType(context);
            return this.CreateToolbarItem(action, context, greatestCommonType, toolBarType, strip);
        }

        /// <summary/>
        private ToolStripItem CreateToolbarItem(IAction action, object context, Type greatestCommonType,
            ToolbarType toolBarType, System.Windows.Forms.ToolStrip strip)
        {
            ToolStripItem item = CreateBlankItem(action, context, greatestCommonType, toolBarType, strip);
            // An item whose data link already set a text is returned as is. Otherwise the item
            // takes its tag, text, tooltip, icon and state from the action itself.
            if (String.IsNullOrEmpty(item.Text)) 
            { 
                item.Tag = action;
                item.Text = action.Label;
                item.ToolTipText = action.Tooltip;
                if (!String.IsNullOrEmpty(action.IconId))
                {
                    // The icon is only looked up when the action names one.
                    item.Image = m_IconResourceService.GetBitmap(action.IconId);
                }
                IContext toolbarContext = ActivateContextForToolbarContext(context);
                bool enabled = InvokeEnabledFor(action, toolbarContext);
                bool visible = InvokeVisibleFor(action, toolbarContext);
                item.Enabled = enabled;
                item.Visible = visible;
            }
            return item; 
        }

        
        private ToolStripItem LinkItem(string linkId, IAction action, object context, Type greatestCommonType, ToolbarType toolBarType, ToolStrip strip)
        {
            // The data binding service builds the link from its registered id and the action, and
            // the LinkItem overload taking the link turns it into the item.
            var dataLink = m_DataBindingService.CreateDataLink(linkId, action);
            return LinkItem(dataLink, context, greatestCommonType, toolBarType, strip);
        }

        /// <summary/>
        private ToolStripItem LinkItem(Type linkImplementation, IAction action, object context, Type greatestCommonType,  ToolbarType toolBarType, ToolStrip strip)
        {
            // Here the link is built from a concrete implementation type instead of a registered
            // id.
            var dataLink = m_DataBindingService.CreateDataLink(linkImplementation, action);
            return LinkItem(dataLink, context, greatestCommonType, toolBarType, strip);
        }
        
        /// <summary/>
        private ToolStripItem CreateBlankItem(IAction action, object context, Type greatestCommonType, ToolbarType toolBarType, ToolStrip strip)
        {
            ToolStripItem item;
            IParameter dataLinkIdParameter;
            // The order of choice is a "dataLinkId" parameter first, then a
            // "dataLinkImplementation" parameter, then the action style. Items from the two
            // parameter branches are not named after the action Id here.
            if (action.TryGetParameter("dataLinkId", out dataLinkIdParameter))
            {
                item = LinkItem(dataLinkIdParameter.AsNonEmptyString(), action, context, greatestCommonType, toolBarType, strip);
            }
            else
            {
                IParameter dataLinkImplementationParameter;
                if (action.TryGetParameter("dataLinkImplementation", out dataLinkImplementationParameter))
                {
                    // The parameter holds a type name that Type.GetType resolves.
                    item = LinkItem(Type.GetType(dataLinkImplementationParameter.AsNonEmptyString()), action, context, greatestCommonType, toolBarType, strip);
                }
                else
                {
                    // Each style maps to its registered data link id. Separator and any unlisted
                    // style get plain items with no data link.
                    switch (action.Style)
                    {
                        case ActionStyle.MenuItem:
                            item = SetName(LinkItem("ixvivex.ui.workbench.dataLinks.actionToMenu", action, context, greatestCommonType, toolBarType, strip), action);
                            break;
                        case ActionStyle.Push:
                            item = SetName(LinkItem("ixvivex.ui.workbench.dataLinks.actionToButton", action, context, greatestCommonType, toolBarType, strip), action);
                            break;
                        case ActionStyle.ToggleButton:
                            item = SetName(LinkItem("ixvivex.ui.workbench.dataLinks.actionToToggleButton", action, context, greatestCommonType, toolBarType, strip), action);
                            break;
                        case ActionStyle.SplitButton:
                            item = SetName(LinkItem("ixvivex.ui.workbench.dataLinks.actionToSplitButton", action, context, greatestCommonType, toolBarType, strip), action);
                            break;
                        case ActionStyle.Dropdown:
                            item = SetName(LinkItem("ixvivex.ui.workbench.dataLinks.actionToDropDownButton", action, context, greatestCommonType, toolBarType, strip), action);
                            break;
                        case ActionStyle.SplitDropdown:
                            item = SetName(LinkItem("ixvivex.ui.workbench.dataLinks.actionToSplitDropDownButton", action, context, greatestCommonType, toolBarType, strip), action);
                            break;
                        case ActionStyle.ComboBox:
                            item = SetName(LinkItem("ixvivex.ui.workbench.dataLinks.actionToComboBox", action, context, greatestCommonType, toolBarType, strip), action);
                            break;
                        case ActionStyle.Separator:
                            item = SetName(new ToolStripSeparator(), action);
                            break;
                        default:
                            item = SetName(new ToolStripMenuItem(), action);
                            break;
                    }
                }
            }
            return item;
        }

        /// <summary/>
        private static ToolStripItem SetName(ToolStripItem item, IAction action)
        {
            item.Name = action.Id;
            return item;
        }

        /// <summary/>
        private static void ApplyVisualStyle(ToolStrip strip, ToolbarType type)
        {
            // Menu and UnAssigned strips stretch across their container with no grip. Every other
            // type shows items as image only, so their text stays visible only as the tooltip.
            if (type == ToolbarType.Menu || type == ToolbarType.UnAssigned)
            {
                strip.GripStyle = ToolStripGripStyle.Hidden;
                strip.Stretch = true;
            }
            else
            {
                foreach (ToolStripItem item in strip.Items)
                {
                    item.DisplayStyle = ToolStripItemDisplayStyle.Image;
                }
            }
        }

        /// <summary>
        /// Returns a blank ToolStrip object.
        /// </summary>
        private static ToolStrip CreateToolStrip()
        {
            // The strip's layout is suspended here and not resumed in this class.
            ToolStrip toolStrip = new ToolStrip();
            // Mono keeps copied-out items in this strip and lays it out again, which puts them in
            // its overflow (a context menu then fails).
            toolStrip.SuspendLayout();
            return toolStrip; 
        }

        #endregion /* IToolbarFactory Members */
    }
}
