/*
 * Builds and shows the dialog for editing a process specification.
 * EditDialogDefaultProcessSpecification creates the dialog and its SpecificationControl on the
 * first call and reuses them afterwards. It then calls InitControl to give the control the
 * specification, arrows and panel data before showing the dialog through the dialog service.
 * InitControl picks the panels from the control's capabilities, initialises each one, marks its
 * tab with its error level and selects the first panel. The control's Close and Cancel events set
 * the dialog result.
 */
using System;
using System.Collections.Generic;
using Vellalia.eSankey.Calculation.DomainModel.Nets;
using Vellalia.eSankey.Calculation.Engine.Engine;
using Vellalia.eSankey.Calculation.UI.Dialogs.Properties;
using Vellalia.eSankey.Calculation.UI.Entries;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification;
using Vellalia.eSankey.Calculation.DomainModel.Properties;
using System.Windows.Forms;
using System.Linq;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    public class SpecificationFactory : ISpecificationFactoryEx, ISpecificationFactory
    {
        #region [Fields]

        /// <summary>
        /// Created on the first edit and reused afterwards. InitControl and the two event handlers
        /// do nothing while the field they use is null.
        /// </summary>
        private EditProcessSpecification dlg;
        private SpecificationControl control;
        #endregion

        public IEntryCollectionWithMru Entries { get; }

        public PropertyCollection Properties { get; }


        #region [Constructor]
        public SpecificationFactory(IEntryCollectionWithMru entries, PropertyCollection properties)
        {
            Entries = entries;
            Properties = properties;
        }
        #endregion

        #region [ISpecificationFactory Member]


        /// <summary>
        /// Does nothing until the control exists. Panel choice depends on the control's
        /// Capabilities, which were set when the control was created.
        /// </summary>
        public void InitControl(SpecificationTypes specificationType, ProcessModel myNode, ExtensionType capabilities, ProcessSpecificationModel mySpecification, IEnumerable<ArrowModel> incomingArrows, IEnumerable<ArrowModel> outgoingArrows, List<ICalculationError> calculationErrors, Dictionary<ProcessItemId, double> excelCellValues, List<StorageModel> storages, Dictionary<ArrowEntry, double> knownFlows)
        {
            ValidationMessageCollection validationMessageCollection;
            if (control != null)
            {
                control.Entries = Entries;
                control.Properties = Properties;
                control.Specification = mySpecification;
                control.IncomingArrows = incomingArrows;
                control.OutgoingArrows = outgoingArrows;

                // Validation receives only arrow ids, taken from each arrow's wrapped object.
                var interfaceElementCollection = new InterfaceElementCollection
                {
                    InputArrows = incomingArrows.Select(x => x.GetWrappedObject().Id).ToList(),
                    OutputArrows = outgoingArrows.Select(x => x.GetWrappedObject().Id).ToList()
                };

                ModelValidation.ValidateSpecification(Entries, Properties, mySpecification, interfaceElementCollection, out validationMessageCollection);

                switch (specificationType)
                {
                    case SpecificationTypes.DefaultProcessSpecification:
                        InitDefaultProcessControl();
                        break;
                    // Any other specification type gets no panels, so the panel loops below do
                    // nothing.
                    default:
                        control.Panels = new ISpecificationPanel[] { };
                        break;
                }
                //initialize the control
                control.UpdatePanelControl(myNode);

                //initialize the panels
                for (int i = 0; i < control.Panels.Length; i++)
                {
                    ISpecificationPanel panel = control.Panels[i];
                    // Only panels that support Excel cells receive the cell values and known
                    // flows, and they get them before Init runs.
                    if (panel is IExcelCellSupport)
                    {
                        ((IExcelCellSupport)panel).ExcelCellValues = excelCellValues;
                        ((IExcelCellSupport)panel).KnowFlows = knownFlows;
                    }

                    // The panel's position in Panels is passed to Init along with the shared model
                    // data.
                    panel.Init(Entries, Properties, myNode, mySpecification, incomingArrows, outgoingArrows, i, storages);

                    ErrorLevel varErrorLevel;
                    // The error level computed from the control's variable and function errors
                    // decides the image and tooltip of the panel's tab.
                    panel.UpdateErrorState(control.VarErrors, control.FunctionErrors, out varErrorLevel);

                    //set the image & toolTipText of the tabs
                    control.UpdateTabControlErrorState(panel, varErrorLevel);
                }

                //update panel controls
                foreach (ISpecificationPanel panel in control.Panels)
                    control.UpdatePanel(panel);

                //select the first panel 
                control.SelectPanel(0);
            }
        }

        /// <summary>
        /// Picks panels from AllPanels by GUID. None are shown when capabilities are None. Design
        /// gets the input, output, parameter and functions panels. Any other capability gets those
        /// four plus the allocation, external effects and stock references panels.
        /// </summary>
        private void InitDefaultProcessControl()
        {

            if (control.Capabilities == ExtensionType.None)
                control.Panels = new ISpecificationPanel[] { };
            else if (control.Capabilities == ExtensionType.Design)
            {
                control.Panels = new ISpecificationPanel[4];
                control.Panels[0] = control.AllPanels[DefaultInputPanel.guid];
                control.Panels[1] = control.AllPanels[DefaultOutputPanel.guid];
                control.Panels[2] = control.AllPanels[DefaultParameterPanel.guid];
                control.Panels[3] = control.AllPanels[DefaultFunctionsPanel.guid];
            }
            else
            {
                control.Panels = new ISpecificationPanel[7];
                control.Panels[0] = control.AllPanels[DefaultInputPanel.guid];
                control.Panels[1] = control.AllPanels[DefaultOutputPanel.guid];
                control.Panels[2] = control.AllPanels[DefaultParameterPanel.guid];
                control.Panels[3] = control.AllPanels[DefaultFunctionsPanel.guid];
                control.Panels[4] = control.AllPanels[DefaultAllocationPanel.guid];
                control.Panels[5] = control.AllPanels[DefaultExternalEffectsPanel.guid];
                control.Panels[6] = control.AllPanels[DefaultStockReferencesPanel.guid];
            }
        }

        #region [EventHandling]

        /// <summary>
        /// Wired to the control's Close event. Setting DialogResult on a modal form closes it,
        /// which runs the dialog's FormClosing check.
        /// </summary>
        public void DlgClose(object sender, EventArgs e)
        {
            if (dlg != null)
                dlg.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Wired to the control's Cancel event. A Cancel result skips the specification check in
        /// the dialog's closing handler.
        /// </summary>
        public void DlgCancel(object sender, EventArgs e)
        {
            if (dlg != null)
                dlg.DialogResult = DialogResult.Cancel;
        }
        #endregion

        #region [Dialog Edit]
        public int EditDialogDefaultProcessSpecification(IDialogService dialogService, ProcessModel myNode, ExtensionType capabilities, ProcessSpecificationModel mySpecification, IEnumerable<ArrowModel> incomingArrows, IEnumerable<ArrowModel> outgoingArrows, List<ICalculationError> errors, Dictionary<ProcessItemId, double> excelCellValues, List<StorageModel> storages, Dictionary<ArrowEntry, double> knownFlows)
        {
            // Dialog and control are built once. Later calls only refresh the errors and
            // reinitialise, so capabilities passed on later calls do not change the control's
            // Capabilities.
            if (dlg == null)
            {
                //create the necessary objects
                dlg = new EditProcessSpecification();
                control = new SpecificationControl();


                //register all events
                control.Close += DlgClose;
                control.Cancel += DlgCancel;
                dlg.Controls.Add(control);
                control.Dock = DockStyle.Fill;
                control.Capabilities = capabilities;
            }

            //refresh the error list
            control.Errors = errors;

            //init the default control
            InitControl(SpecificationTypes.DefaultProcessSpecification, myNode, capabilities, mySpecification, incomingArrows, outgoingArrows, errors, excelCellValues, storages, knownFlows);

            // The dialog result is returned as its integer value; for example, DialogResult.OK
            // becomes 1 and Cancel becomes 2.
            return (int)dialogService.ShowWinFormsDialog(() => dlg);
        }


        #endregion
        #endregion
    }

}
