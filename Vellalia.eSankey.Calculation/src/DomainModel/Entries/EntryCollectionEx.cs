/*
 * Combines the built-in generic entries with a model's own entries. Lookups by id or name try the
 * generic set first and fall back to the wrapped collection, while position and Count cover only
 * the wrapped collection.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.Entries
{
	public class EntryCollectionEx: IEntryCollection
	{
        private IEntryCollection esankeyEntries;
        private GenericEntryCollection genericEntries;

        public EntryCollectionEx(IEntryCollection anESankeyEntryCollection)
		{
			genericEntries = new GenericEntryCollection();
            esankeyEntries = anESankeyEntryCollection;
		}

        public bool IsGenericEntry(IEntry entry)
        {
            return entry != null && entry is IGenericEntry;
        }

	    public IEntry this[int index]
	    {
	        get { return esankeyEntries[index]; }
	    }

	    public int Count
	    {
	        get { return esankeyEntries.Count; }
	    }

        public IEntry this[EntryId id]
        {
            get
            {
                IEntry e = genericEntries[id];
                if (e == null)
                    e = esankeyEntries[id];
                return e;
            }
        }

        public IEntry Find(string name)
        {
            // A name found in both sets resolves to the generic entry, and a null name fails
            // inside the generic lookup before the wrapped collection is tried.
            IEntry e = genericEntries.Find(name);
            if (e == null)
                e = esankeyEntries.Find(name);
            return e;
        }
    }
}
