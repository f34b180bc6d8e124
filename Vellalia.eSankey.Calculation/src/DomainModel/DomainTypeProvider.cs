/*
 * Registers the calculation domain's aggregate kinds: each DomainType pairs a string key with a
 * factory that wraps a Guid in the matching typed id, and GetTypes hands all five to whoever
 * resolves IDomainTypeProvider. The static fields are initialized when the type is first used,
 * before any instance exists, so the instance list below always captures the filled-in objects.
 */
using System.Collections.Generic;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Options;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.eSankey.Calculation.DomainModel.TimeFrames;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;

namespace Vellalia.eSankey.Calculation.DomainModel
{
	[IoC]
	public class DomainTypeProvider : IDomainTypeProvider
	{
		/// <summary>
		/// Returns the same list instance on every call rather than a copy.
		/// </summary>
		public IReadOnlyCollection<DomainType> GetTypes()
		{
			return m_Types;
		}

		readonly List<DomainType> m_Types = new List<DomainType>
		{
			Options,
			ProcessSpecification,
			TimeFrame,
			Entries,
			ProcessOperation,
		};


		public static readonly DomainType Options = new DomainType(
			"vellalia.esankey.calculation.options",
			guid => new OptionsId(guid));

		public static readonly DomainType ProcessSpecification = new DomainType(
			"vellalia.esankey.calculation.processSpecification",
			guid => new ProcessSpecificationId(guid));

		public static readonly DomainType TimeFrame = new DomainType(
			"vellalia.esankey.calculation.timeFrame",
			guid => new TimeFrameId(guid));

		public static readonly DomainType Entries = new DomainType(
			"vellalia.esankey.calculation.entries",
			guid => new EntryId(guid));

		public static readonly DomainType ProcessOperation = new DomainType(
			"vellalia.esankey.calculation.domainModel.processOperation",
			guid => new ProcessOperationId(guid));
	}
}
