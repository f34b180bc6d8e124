/*
 * Keeps UnitEntry objects in a dictionary keyed by lower-cased unit name, so stores and lookups
 * ignore case; ToArray copies the values out.
 */
using System;
using System.Collections;

namespace Vellalia.eSankey.Calculation.SI_Units
{
	public class UnitTable : System.Collections.DictionaryBase
	{
		public UnitTable() : base()
		{
			this.Clear();
		}

		public UnitEntry this[string unitName] 
		{
			get 
			{ 
				//normalize all units
				unitName = unitName.ToLower();
				// A missing name yields null rather than an exception.
				if (this.Dictionary.Contains(unitName))
				{
					return ((UnitEntry)this.Dictionary[unitName]);
				}
				return null;
			}
			set 
			{ 
				//normalize all units
				unitName = unitName.ToLower();
				this.Dictionary[unitName] = value; 
			}
		}

		public UnitEntry[] ToArray()
		{
			UnitEntry[] retVal = new UnitEntry[Dictionary.Count];

			int i = 0;
			foreach (object val in Dictionary.Values)
			{
				// A null or non-UnitEntry value leaves a null slot, so the array length always
				// equals Count.
				if ((val != null) && (val is UnitEntry))
				{
					retVal[i] = (UnitEntry)val;
				}
				else
				{
					retVal[i] = null;
				}
				i++;
			}

			return retVal;
		}
	}
}
