/*
 * Stores UnitGroup objects by lower-cased name, so lookups ignore case; reading an unknown name
 * returns null instead of throwing.
 */
using System;
using System.Collections;

namespace Vellalia.eSankey.Calculation.SI_Units
{
	public class GroupTable : DictionaryBase
	{
		public GroupTable()
		{
			Clear();
		}

		public UnitGroup this[string groupName]
		{
			get
			{
				groupName = groupName.ToLower();
				return Dictionary.Contains(groupName) ? (UnitGroup)Dictionary[groupName] : null;
			}
			set
			{
				groupName = groupName.ToLower();
				Dictionary[groupName] = value;
			}
		}

		public UnitGroup[] GetAllGroups()
		{
			UnitGroup[] groups;
			// Sizes and fills the array from Count while holding SyncRoot.
			lock (Dictionary.SyncRoot)
			{
				groups = new UnitGroup[Count];
				int groupIndex = 0;
				foreach (UnitGroup group in Dictionary.Values)
				{
					groups[groupIndex] = group;
					groupIndex++;
				}
			}
			return groups;
		}
	}
}
