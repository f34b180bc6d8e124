/*
 * Describes a calculation time frame: a start date, a period unit and a period count capped by a
 * maximum, serialized as a data contract under the member names given. Days, Seconds and TotalDays
 * ask the default SI unit converter how long one Unit is, passing the enum names as unit texts.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using Vellalia.eSankey.Calculation.SI_Units;

namespace Vellalia.eSankey.Calculation.DomainModel.TimeFrames
{
	[DataContract(Namespace = "")]
	[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
	public class TimeFrameId : AggregateId
    {
		public TimeFrameId(Guid id)
			:base(id)
		{
		}
	}

	[DataContract(Namespace = "")]
	[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
	public class TimeFrame
	{
		private int m_Periods;
		private int m_MaxNumberOfPeriods;

		/// <summary>
		/// Both counts start at 1, so the Periods cap below holds from the start.
		/// </summary>
		public TimeFrame(TimeFrameId id)
		{
			this.Id = id;
			this.InitialDate = new DateTime(2016, 1, 1);
			// Default Periods = 1
			this.m_Periods = 1;
			// Default MaxNumberOfPeriods = 1
			this.m_MaxNumberOfPeriods = 1;
		}

		[DataMember(Name = "Id")]
		public TimeFrameId Id
		{
			get;
			private set;
		}

		[DataMember(Name = "Description")]
		public string Description
		{
			get;
			set;
		}

		[DataMember(Name = "InitialDate")]
		public DateTime InitialDate
		{
			get;
			set;
		}

		[DataMember(Name = "Unit")]
		public PeriodUnit Unit
		{
			get;
			set;
		}

		[DataMember(Name = "Periods")]
		public int Periods
		{
			get
			{
				if (this.m_Periods < 1)
				{
					this.m_Periods = 1;
				}
				return this.m_Periods;
			}
			// Clamps into 1..MaxNumberOfPeriods: with a maximum of 12, 20 stores 12 and -3 stores
			// 1. Set MaxNumberOfPeriods first, since raising the maximum later does not restore a
			// value that was cut, and lowering it later does not reduce the stored count.
			set
			{
				if (value > 0)
				{
					m_Periods = value > this.MaxNumberOfPeriods ? this.MaxNumberOfPeriods : value;
				}
				else
				{
					this.m_Periods = 1;
				}
			}
		}

		[DataMember(Name = "MaxNumberOfPeriods")]
		public int MaxNumberOfPeriods
		{
			get
			{
				if (this.m_MaxNumberOfPeriods < 1)
				{
					this.m_MaxNumberOfPeriods = 1;
				}
				return this.m_MaxNumberOfPeriods;
			}
			set
			{
				this.m_MaxNumberOfPeriods = value > 0 ? value : 1;
			}
		}

		public double Days
		{
			get
			{
				IUnitConverter converter = SI_Units.Units.DefaultUnitConverter();
				double value;
				converter.ConvertUnits(1, Unit.ToString(), PeriodUnit.Day.ToString(), out value);

				return value;
			}
		}

		public double Seconds
		{
			get
			{
				IUnitConverter converter = SI_Units.Units.DefaultUnitConverter();
				double value = 0.0;
				converter.ConvertUnits(1, Unit.ToString(), PeriodUnit.Second.ToString(), out value);

				return value;
			}
		}


		/// <summary>
		/// Reads the field rather than the Periods getter; e.g. if one Unit converts to 7 days and
		/// there are 4 periods, the result is 28.
		/// </summary>
		public double TotalDays
		{
			get
			{
				IUnitConverter converter = SI_Units.Units.DefaultUnitConverter();
				double value = 0.0;
				converter.ConvertUnits(1, Unit.ToString(), PeriodUnit.Day.ToString(), out value);

				return this.m_Periods * value;
			}
		}

		/// <summary>
		/// Gives a fresh random id and the constructor's defaults.
		/// </summary>
		public static TimeFrame CreateDefault()
		{
			return new TimeFrame(new TimeFrameId(Guid.NewGuid()));
		}
	}
}
