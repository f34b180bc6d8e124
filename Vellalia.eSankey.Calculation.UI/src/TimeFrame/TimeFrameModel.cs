/*
 * Editable, property-grid-facing copy of one model's time frame. Setters store the value and raise
 * PropertyChanged with the property's name; Periods is kept between 1 and the MaxNumberOfPeriods
 * current when it is set, and MaxNumberOfPeriods is kept at least 1. RefreshProperties.All on
 * Periods and Unit makes the grid re-read all properties after they change. The repository fills
 * it from, and copies it back to, the stored time frame.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.DomainModel.TimeFrames;
using JetBrains.Annotations;

namespace Vellalia.eSankey.Calculation.UI.TimeFrame
{
    public class TimeFrameModel : INotifyPropertyChanged
    {
        private string m_Description;
        private int m_MaxNumberOfPeriods;
        private int m_Periods;
        private DateTime m_InitialDate;
        private PeriodUnit m_Unit;

        /// <summary>
        /// For designer use only; ModelId stays null and the numeric fields start at 0.
        /// </summary>
        [DesignOnly(true)]
        public TimeFrameModel()
        {
        }

        public TimeFrameModel([NotNull] ModelId modelId)
        {
            if (modelId == null)
            {
                throw new ArgumentNullException(nameof(modelId));
            }

            ModelId = modelId;
        }

        [Browsable(false)]
        public ModelId ModelId { get; }

        [Category("Description")]
        [Description("Description of the time frame.")]
        public string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
                OnPropertyChanged();
            }
        }

        [DataMember]
        [Category("Specification")]
        [DisplayName("Initial Date")]
        [Description("Intial date of the sequence of periods the calculation engine generates in the calculation process.")]
        public DateTime InitialDate
        {
            get
            {
                return m_InitialDate;
            }
            set
            {
                m_InitialDate = value;
                OnPropertyChanged();
            }
        }

        [DataMember]
        [Category("Specification")]
        [DisplayName("Periods")]
        [Description("The total number of periods.")]
        [RefreshProperties(RefreshProperties.All)]
        public int Periods
        {
            // ReSharper disable once UnusedMember.Global
            get
            {
                // A stored value below 1, as in a fresh instance, is corrected to 1 on read and
                // kept.
                if (m_Periods < 1)
                {
                    m_Periods = 1;
                }
                return m_Periods;
            }
            set
            {
                // Clamps to [1, MaxNumberOfPeriods] using the maximum current at this moment: with
                // a maximum of 12, 20 becomes 12, 0 or -3 becomes 1, and 5 is kept. Because of
                // this, the maximum has to be set before Periods.
                m_Periods = value > 0 ? (value > MaxNumberOfPeriods ? MaxNumberOfPeriods : value) : 1;
                OnPropertyChanged();
            }
        }

        [DataMember]
        [Category("Specification")]
        [DisplayName("Maximum Number of Periods")]
        [Description("Maximum number of periods (depends on the extension, read-only).")]
        [ReadOnly(true)]
        public int MaxNumberOfPeriods
        {
            get
            {
                // The same read-side correction as Periods, so the Periods clamp never sees a
                // maximum below 1.
                if (m_MaxNumberOfPeriods < 1)
                {
                    m_MaxNumberOfPeriods = 1;
                }
                return m_MaxNumberOfPeriods;
            }
            set
            {
                // Zero or negative maxima become 1.
                m_MaxNumberOfPeriods = value > 0 ? value : 1;
                OnPropertyChanged();
            }
        }

        [DataMember]
        [Category("Specification")]
        [DisplayName("Time Unit")]
        [Description("Unit and length of the periods.")]
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(true)]
        public PeriodUnit Unit
        {
            // ReSharper disable once UnusedMember.Global
            get
            {
                return m_Unit;
            }
            set
            {
                m_Unit = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
