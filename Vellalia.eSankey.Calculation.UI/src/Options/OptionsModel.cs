/*
 * Editable, property-grid-facing copy of one model's calculation options. The attributes group and
 * label properties for display, while several setters clamp input into range so values copied back
 * to the domain options stay valid. Tolerance raises PropertyChanged, and HasErrors raises
 * ErrorsChanged when it flips. The options repository fills and reads these values; DefaultValue
 * attributes only describe defaults and do not initialize the fields, which start at zero.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Vellalia.eSankey.Calculation.DomainModel.Options;
using JetBrains.Annotations;
using ScriptingLanguage = Vellalia.eSankey.Calculation.DomainModel.Options.ScriptingLanguage;

using System.Runtime.CompilerServices;

namespace Vellalia.eSankey.Calculation.UI.Options
{
    [Core.IoC]
    public class OptionsModel : INotifyDataErrorInfo, INotifyPropertyChanged
    {
        private bool m_HasErrors;
        private double m_Tolerance;
        private int m_MaxNumberOfLoops;
        private int m_SimulationSteps;
        private int m_WsWait;
        private double m_DsDamping;

        /// <summary>
        /// For designer use only; ModelId stays null.
        /// </summary>
        [DesignOnly(true)]
        public OptionsModel()
        {
        }

        public OptionsModel([NotNull] ModelId modelId)
        {
            if (modelId == null)
            {
                throw new ArgumentNullException(nameof(modelId));
            }

            // The id selects which model's stored options the repository later reads and
            // overwrites.
            ModelId = modelId;
        }

        [Category("Modeling Approach")]
        [DefaultValue(1e-10)]
        [Description("Convergence tolerance (default 1.0E-10)")]
        public double Tolerance
        {
            // ReSharper disable once UnusedMember.Global
            get
            {
                return m_Tolerance;
            }
            set
            {
                m_Tolerance = value;
                OnPropertyChanged();
            }
        }

        [Category("Modeling Approach")]
        [DisplayName("Maximum Number of Iterations")]
        [DefaultValue(30)]
        [Description("Maximum number of iterations of convergence methods (default 30)")]
        public int MaxNumberOfLoops
        {
            get
            {
                return m_MaxNumberOfLoops < 0 ? 1 : m_MaxNumberOfLoops;
            }
            set
            {
                // Negative counts become 0; for example -3 is stored as 0, while 30 is kept.
                m_MaxNumberOfLoops = value < 0 ? 0 : value;
            }
        }

        /// <summary>
        /// Hidden from the property grid, but the repository still copies it to and from the domain
        /// options.
        /// </summary>
        [Browsable(false)]
        [Category("Simulation")]
        [Description("Integration method applied for continuous simulation")]
        public SimulationMethod SimulationMethod { get; set; }

        [Browsable(false)]
        [Category("Simulation")]
        [DisplayName("Simulation Steps")]
        [DefaultValue(100)]
        [Description("Number of simulation steps (default = 100)")]
        public int SimulationSteps
        {
            get
            {
                return m_SimulationSteps;
            }
            set
            {
                // Any value below 1 becomes 1, so 0 or -5 yields one step.
                m_SimulationSteps = value < 1 ? 1 : value;
            }
        }

        [Category("Scripting")]
        [Description("Scripting labguage applied for scripts (default = Python)")]
        public ScriptingLanguage Language { get; set; }

        [Category("Scripting")]
        [Description("The script executed in the initialization and finalization phase")]
        public string Script { get; set; }

        [Category("Modeling Approach")]
        [Description("Modeling approach applied for calculation (default Sequential Modular Approach with Tearing)")]
        public ModelingApproach Approach { get; set; }

        [Category("Modeling Approach")]
        [DisplayName("Convergence Method")]
        [Description("The net's convergence method if the sequential modular is applied (default Wegstein)")]
        public ConvergenceMethodModel ConvergenceMethod { get; set; }

        [Category("Modeling Approach")]
        [DisplayName("Lower Bound (Wegstein)")]
        [DefaultValue(-5.0)]
        [Description("Lower bound of the acceleration factor q (Wegstein method, default -5.0)")]
        public double WS_LowerBound { get; set; }

        [Category("Modeling Approach")]
        [DisplayName("Upper Bound (Wegstein)")]
        [DefaultValue(0.5)]
        [Description("Upper bound of the acceleration factor q (Wegstein method, default +0.5)")]
        public double WS_UpperBound { get; set; }

        [Category("Modeling Approach")]
        [DisplayName("Delay (Wegstein)")]
        [DefaultValue(1)]
        [Description("Number of direct substitutions before application of Wegstein's method in case of the sequential modular approach (default 1)")]
        public int WS_Wait
        {
            get
            { 
                // Both getter and setter lift values below 1 to 1, so setting 0 or -2 reads back
                // as 1.
                return m_WsWait < 1 ? 1 : m_WsWait;
            }
            set
            {
                m_WsWait = value < 1 ? 1 : value;
            }
        }

        [Category("Modeling Approach")]
        [DisplayName("Damping (Direct Substitution)")]
        [DefaultValue(0.0)]
        [Description("Damping factor in case of direct substitution (0.0 <= damping factor < 1.0, default 0.0)")]
        public double DS_Damping
        {
            get
            {
                // Reads are clamped the same way as writes.
                if (m_DsDamping >= 1.0)
                {
                    return 0.9;
                }

                return m_DsDamping < 0.0 ? 0.0 : m_DsDamping;
            }
            set
            {
                // Values of 1.0 or more become 0.9 and negatives become 0.0; for example 1.5 gives
                // 0.9, -0.2 gives 0.0 and 0.3 is kept.
                if (value >= 1.0)
                {
                    m_DsDamping = 0.9;
                    return;
                }

                m_DsDamping = value < 0.0 ? 0.0 : value;
            }
        }

        [Browsable(false)]
        public ModelId ModelId { get; }

        public IEnumerable GetErrors(string propertyName)
        {
            return null;
        }

        [Browsable(false)]
        public bool HasErrors
        {
            get
            {
                return m_HasErrors;
            }
            // ErrorsChanged is raised only on an actual change; the dialog view model re-reads
            // HasErrors on each such event.
            private set
            {
                if (m_HasErrors != value)
                {
                    m_HasErrors = value;
                    OnErrorsChanged();
                }
            }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so the Tolerance setter raises
        /// the event for "Tolerance".
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Called from the HasErrors setter, CallerMemberName makes the event carry "HasErrors".
        /// </summary>
        private void OnErrorsChanged([CallerMemberName] string propertyName = null)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
    }
}
