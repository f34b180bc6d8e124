/*
 * Holds one scenario's identity and settings, and uses System.ComponentModel attributes so a
 * property grid groups, labels, hides or locks each property. The three constructors differ only
 * in how the type, activation status and name are chosen; each sets Description to an empty
 * string. ToString shows the name, so lists display scenarios by name.
 */
using System.ComponentModel;
using System;
using System.Drawing;

namespace Vellalia.eSankey.Calculation.DomainModel.Scenarios
{
    /// <summary>
    /// Represents an item (records) in the ScenarioCollection
    /// </summary>
    public class Scenario
    {
        private ScenarioId id;
        private string name = string.Empty;
        private ScenarioType scenarioType;
        /// <summary>
        /// Stays Deactivated unless a constructor or the Status setter changes it; every
        /// constructor assigns it again.
        /// </summary>
        private ScenarioActivationType status = ScenarioActivationType.Deactivated;
        private bool temporary;
        private bool userDefinedColor;
        private Color color = Color.Black;

		/// <summary>
		/// Hidden from the property grid; nothing in this class sets it, so it stays 0 until a
		/// caller does.
		/// </summary>
		[Browsable(false)]
		public int Index
		{
			get;
			set;
		}

        [Category("Identity")]
        public string Name
        {
            get
            {
                return name;
            }
            // Stores any value, including null, which ToString would then return.
            set
            {
                this.name = value;
            }
        }

        [Category("User Defined Color (Net Elements)")]
        [ReadOnly(false)]
        [DisplayName("User Defined Color")]
        [DefaultValue(false)]
        [Description("Color of net elements")]
        public bool UserDefinedColor
        {
            get
            {
                return userDefinedColor;
            }

            set
            {
                userDefinedColor = value;
            }
        }

        [Category("User Defined Color (Net Elements)")]
        [ReadOnly(false)]
        [DisplayName("Color")]
        [Description("Color of net elements")]
        public Color Color
        {
            get
            {
                return color;
            }

            set
            {
                color = value;
            }
        }

        [Browsable(true)]
        [Category("Identity")]
        [ReadOnly(true)]
        [Description("The scenario's unique identifier")]
        public ScenarioId Id
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }

        /// <summary>
        /// ScenarioCollection.CheckConsistency is where the one-each rule for Default, Optimized
        /// and Improved is checked; this setter accepts any type.
        /// </summary>
        [Category("Specification")]
        [Description("Note that the scneario collection must contain exactly 1 default scneario ans 1 optimized scenario.")]
        public ScenarioType ScenarioType
        {
            get
            {
                return scenarioType;
            }

            set
            {
                scenarioType = value;
            }
        }

        [Category("Specification")]
        [Description("Not activated scnearios are excluded from calculation")]
        public ScenarioActivationType Status
        {
            get
            {
                return status;
            }

            set
            {
                status = value;
            }
        }

        [Category("Specification")]
        [ReadOnly(true)]
        [Description("Temporary scnearios required for calculation procedures like marginal analysis")]
        public bool Temporary
        {
            get
            {
                return temporary;
            }

            set
            {
                temporary = value;
            }
        }

        [Category("Specification")]
        public string Description
        {
            get;
            set;
        }

		/// <summary>
		/// Defaults to a deactivated User_Defined scenario whose name is the enum member's text.
		/// </summary>
		public Scenario(ScenarioId scenarioId)
        {
            this.id = scenarioId;
            this.ScenarioType = DomainModel.Scenarios.ScenarioType.User_Defined;
            this.status = ScenarioActivationType.Deactivated;
            this.Name = DomainModel.Scenarios.ScenarioType.User_Defined.ToString();
            this.Description = string.Empty;
		}

		/// <summary>
		/// Names the scenario after its type, so a Default scenario is called "Default".
		/// </summary>
		public Scenario(ScenarioId scenarioId, ScenarioType aType, ScenarioActivationType isActivated)
        {
            this.id = scenarioId;
            this.ScenarioType = aType;
            this.status = isActivated;
            this.Name = aType.ToString();
            this.Description = string.Empty;
        }

        /// <summary>
        /// The only constructor that takes an explicit name.
        /// </summary>
        public Scenario(ScenarioId scenarioId, string aName, ScenarioType aType, ScenarioActivationType isActivated)
        {
            this.id = scenarioId;
            this.ScenarioType = aType;
            this.status = isActivated;
            this.Name = aName;
            this.Description = string.Empty;
        }

        public override string ToString() 
        {
            return this.name;
        }
    }
}
