/*
 * Holds a model's calculation settings as a serializable object. Several numeric settings are
 * clamped into valid ranges in their setters, and some are clamped again in their getters.
 * CreateDefault gives a fully populated instance with a fresh id.
 */
using System;
using System.Runtime.Serialization;

namespace Vellalia.eSankey.Calculation.DomainModel.Options
{
	[DataContract(Namespace = "")]
	[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming", ApplyToMembers = true)]
	public class Options
	{
		public Options(OptionsId id)
		{
			Id = id;
		}
	
		[DataMember(Name = "Id")]
		public OptionsId Id { get; private set; }
		
		[DataMember(Name = "Tolerance")]
		public double Tolerance { get; set; }

		private int m_MaxNumberOfLoops;

		[DataMember(Name = "MaxNumberOfLoops")]
		public int MaxNumberOfLoops
		{
			// Negative input is stored as 0, so zero is the lowest value normally read; the getter
			// maps a negative field to 1.
			get { return m_MaxNumberOfLoops<0?1:m_MaxNumberOfLoops; }
			set { m_MaxNumberOfLoops = value<0?0:value; }
		}

		[DataMember(Name = "SimulationMethod")]
		public SimulationMethod SimulationMethod { get; set; }
		
		private int m_SimulationSteps;
		[DataMember(Name = "SimulationSteps")]
		public int SimulationSteps
		{
			get { return m_SimulationSteps; }
			// Values below 1 become 1, so 0 or -5 both give 1. An instance that never assigns this
			// keeps 0.
			set { m_SimulationSteps = value < 1 ? 1 : value; }
		}

		[DataMember(Name = "Language")]
		public ScriptingLanguage Language { get; set; }

		[DataMember(Name = "Script")]
		public string Script { get; set; }

		[DataMember(Name = "Approach")]
		public ModelingApproach Approach { get; set; }

		[DataMember(Name = "ConvergenceMethod")]
		public ConvergenceMethod ConvergenceMethod { get; set; }

		[DataMember(Name = "WS_LowerBound")]
		public double WS_LowerBound { get; set; }

        [DataMember(Name = "WS_UpperBound")]
        public double WS_UpperBound { get; set; }

        private int m_WsWait;

		[DataMember(Name = "WS_Wait")]
		public int WS_Wait
		{
		    get
		    {
		        // This covers a field still at 0 because the setter was never called, so readers
		        // always see at least 1.
		        if (m_WsWait < 1)
		            return 1;
		        return m_WsWait;
		    }
			set { if (value < 1) m_WsWait = 1; else m_WsWait = value; }
		}

		private double m_DsDamping;

		[DataMember(Name = "DS_Damping")]
		public double DS_Damping
		{
			get
			{
			    // The getter and setter apply the same mapping, so the value read lies in [0, 1).
			    // For example, 1.5 gives 0.9, -0.2 gives 0, and 0.5 stays 0.5.
			    if (m_DsDamping >= 1d)
			        return 0.9;
			    if (m_DsDamping < 0d)
			        return 0;
			    return m_DsDamping;
			}
			set
			{
			    if (value >= 1d)
			        m_DsDamping = 0.9;
			    else if (value < 0d)
			        m_DsDamping = 0d;
			    else
                    m_DsDamping = value;
			}
		}

		public static Options CreateDefault()
		{
			// The properties are set through their setters, so the clamping rules above apply.
			// DS_Damping is not set here and reads as 0.
			return new Options(new OptionsId(Guid.NewGuid()))
				{
				    Tolerance = 1e-10,
				    MaxNumberOfLoops = 30,
				    SimulationMethod = SimulationMethod.None,
				    SimulationSteps = 100,
				    Language = ScriptingLanguage.Python,
                    Script = string.Empty,
                    Approach = ModelingApproach.SequentialModularApproach,
                    ConvergenceMethod = ConvergenceMethod.Wegstein,
                    WS_LowerBound = -5d,
                    WS_UpperBound = 0.5,
                    WS_Wait = 1
                };
		}
	}
}
