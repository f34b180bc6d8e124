/*
 * Holds four settable dictionaries that group persistables into hash sets by their type. Any of
 * the four may be null.
 */
using System.Collections.Generic;

namespace Ixvivex.Persistence.Internal
{
	public class OrderedPersistables : IOrderedPersistables
	{
		public IDictionary<System.Type, System.Collections.Generic.HashSet<ISqlPersistable>> CreatedAndDeletedPersistabledByType { get; set; }
		public IDictionary<System.Type, System.Collections.Generic.HashSet<ISqlPersistable>> UpdatedAndDeletedPersistabledByType { get; set; }
		public IDictionary<System.Type, System.Collections.Generic.HashSet<ISqlPersistable>> CreatedPersistabledByType { get; set; }
		public IDictionary<System.Type, System.Collections.Generic.HashSet<ISqlPersistable>> UpdatedPersistabledByType { get; set; }
		/// <summary>
		/// Count adds up the number of type keys in the four dictionaries, not the number of
		/// persistables, and a null dictionary counts as zero. For example, two types in
		/// CreatedPersistabledByType and one type holding five items in UpdatedPersistabledByType
		/// give 3.
		/// </summary>
		public int Count
		{
			get
			{
				return
					( CreatedAndDeletedPersistabledByType == null ? 0 : CreatedAndDeletedPersistabledByType.Count ) +
					( UpdatedAndDeletedPersistabledByType == null ? 0 : UpdatedAndDeletedPersistabledByType.Count ) +
					( CreatedPersistabledByType == null ? 0 : CreatedPersistabledByType.Count ) +
					( UpdatedPersistabledByType == null ? 0 : UpdatedPersistabledByType.Count );
			}
		}

	}
}
