/*
 * Stores properties in two parts: a fixed number of read-only slots addressed by each property's
 * ArrayIndex, and a dictionary of read-write properties keyed by id. Lookups by id check the
 * read-only slots first. Array views of all, read-only or read-write properties are built together
 * on demand and cached, and Add or Clear drops every cache so the next request rebuilds them.
 */
using System.Collections.Generic;

namespace Vellalia.eSankey.Calculation.DomainModel.Properties
{
	public class PropertyCollection
	{
        /// <summary>
        /// This is the fixed slot count, and Count and ToArray include every slot even while some
        /// are still null.
        /// </summary>
        private int readOnlyPropertyCount;
	    private Property[] readOnlyProperties;
        /// <summary>
        /// Maps a read-only property id to its slot; the entry is recorded when the property is
        /// added.
        /// </summary>
        private Dictionary<PropertyId, int> readOnlyPropertyDictionary;
        private Dictionary<PropertyId, Property> readWritePropertyDictionary;

        /// <summary>
        /// Cached views are handed out as they are. Callers get the same array each time, so
        /// writing into one changes what later callers see.
        /// </summary>
        private Property[] propertyCache;
        private Property[] localPropertyCache;
        private Property[] readOnlyPropertyCache;
        private Property[] readWritePropertyCache;

	    public int ReadOnlyPropertyCount
	    {
	        get { return readOnlyPropertyCount; }
	    }

        private void DeleteCaches()
        {
            propertyCache = null;
            localPropertyCache = null;
            readOnlyPropertyCache = null;
            readWritePropertyCache = null;
        }
        public PropertyCollection(int totalNumberOfReadOnlyProperties)
		{
            readOnlyPropertyCount = totalNumberOfReadOnlyProperties;
            readOnlyProperties = new Property[readOnlyPropertyCount];
            // Starts with all read-only slots empty; they fill as Add places properties by
            // ArrayIndex.
            readOnlyPropertyDictionary = new Dictionary<PropertyId, int>(readOnlyPropertyCount + 1);
            readWritePropertyDictionary = new Dictionary<PropertyId, Property>();
            DeleteCaches();
		}
	
		/// <summary>
		/// ReadOnly or All replaces the slot array and its index map with empty ones of the new
		/// size, and ReadWrite or All empties the dictionary. Any other mode only drops the caches.
		/// </summary>
		public void Clear(int totalNumberOfReadOnlyProperties, PropertyCollectionMode mode)
		{
			if(mode==PropertyCollectionMode.ReadOnly || mode==PropertyCollectionMode.All)
			{
			    readOnlyPropertyCount = totalNumberOfReadOnlyProperties;
			    readOnlyProperties = new Property[readOnlyPropertyCount];
			    readOnlyPropertyDictionary = new Dictionary<PropertyId, int>(readOnlyPropertyCount + 1);
			}
            if (mode == PropertyCollectionMode.ReadWrite || mode == PropertyCollectionMode.All)
            {
                readWritePropertyDictionary.Clear();
            }

            DeleteCaches();
        }

		public int Count
		{
			get { return readOnlyPropertyCount + readWritePropertyDictionary.Count; }
		}

		public Property[] ToArray(PropertyCollectionMode mode)
		{
            if ((mode == PropertyCollectionMode.All) && (propertyCache != null))
                return propertyCache;

            if ((mode == PropertyCollectionMode.ReadOnly) && (readOnlyPropertyCache != null))
                return readOnlyPropertyCache;

            if ((mode == PropertyCollectionMode.ReadWrite) && (readWritePropertyCache != null))
                return readWritePropertyCache;

            // A miss in any mode rebuilds all three views at once, so the checks below always find
            // the one requested. For example, 3 slots and 2 read-write properties give arrays of
            // 3, 2 and 5.
            readOnlyPropertyCache = new Property[readOnlyPropertyCount];
            readWritePropertyCache = new Property[readWritePropertyDictionary.Count];
            propertyCache = new Property[readOnlyPropertyCount + readWritePropertyDictionary.Count];
            
            for (int i = 0; i < readOnlyPropertyCount; ++i)
		    {
                Property p = readOnlyProperties[i];
                readOnlyPropertyCache[i] = p;
                propertyCache[i] = p;
		    }

		    int c = 0;
			foreach (KeyValuePair<PropertyId, Property> kvp in readWritePropertyDictionary)
			{
                Property p = kvp.Value;
                readWritePropertyCache[c] = p;
                // In the combined view the read-write properties follow the slots, in dictionary
                // enumeration order.
                propertyCache[readOnlyPropertyCount + c] = p;	
                ++c;
			}

			if ((mode == PropertyCollectionMode.All) && (propertyCache != null))
                return propertyCache;

            if ((mode == PropertyCollectionMode.ReadOnly) && (readOnlyPropertyCache != null))
                return readOnlyPropertyCache;

            if ((mode == PropertyCollectionMode.ReadWrite) && (readWritePropertyCache != null))
                return readWritePropertyCache;

            // Reached only for a mode other than All, ReadOnly or ReadWrite.
            return new Property[] {};
        }

		public void Add(Property property)
		{
            // An index inside [0, slot count) places the property in the read-only part. Anything
            // else, such as -1 or an index equal to the count, sends it to the read-write
            // dictionary and rewrites its ArrayIndex to -1.
            int ai = property.ArrayIndex;

            if ((ai >= 0) && (ai < readOnlyPropertyCount))
            {
                readOnlyProperties[ai] = property;
                readOnlyPropertyDictionary[property.Id] = ai;
            }
            else
            {
                property.ArrayIndex = -1;
                readWritePropertyDictionary[property.Id] = property;
            }

            // Every Add clears IgnoreReadOnly on the property, whichever part it goes to.
            property.IgnoreReadOnly = false;

            DeleteCaches();
		}

		public Property this[PropertyId id]
		{
			get
			{
			    Property p = null;
				// A null id gives null; otherwise the read-only index map is consulted before the
				// dictionary.
				if(id!=null )
				{
                    if (readOnlyPropertyDictionary.ContainsKey(id))
                    {
                        var ai = readOnlyPropertyDictionary[id];
                        if ((ai >= 0) && (ai < readOnlyPropertyCount))
                        {
                            p = readOnlyProperties[ai];
                        }
                    }
                    else if (readWritePropertyDictionary.ContainsKey(id))
                    {
                        p = readWritePropertyDictionary[id];
                    }
				}

			    return p;
			}
		}

	    public Property Find(string name)
	    {
            Property p = null;

            // Scans the slots first, so it expects every slot to be filled, and a read-only
            // property wins over a read-write one of the same name.
            foreach (var candidate in readOnlyProperties)
            {
                if (candidate.Name == name)
                {
                    p = candidate;
                    break;
                }
            }

            if (p == null)
            {
                foreach (var candidate in readWritePropertyDictionary.Values)
                {
                    if (candidate.Name == name)
                    {
                        p = candidate;
                        break;
                    }
                }
            }

	        return p;
	    }

        /// <summary>
        /// Keeps only properties with LocalMaterialProperty set, in ToArray order, counting first
        /// so the array is sized exactly. The result is cached until the next Add or Clear.
        /// </summary>
        public Property[] LocalProperties()
        {
            if (localPropertyCache != null)
                return localPropertyCache;

            var properties = ToArray(PropertyCollectionMode.All);

            int lCount = 0;
            foreach (var property in properties)
            {
                if (property.LocalMaterialProperty)
                    ++lCount;
            }

            localPropertyCache = new Property[lCount];

            int c = 0;
            foreach (var p in properties)
            {
                if (p.LocalMaterialProperty)
                {
                    localPropertyCache[c] = p;
                    ++c;
                }
            }

            return localPropertyCache;
        }

        /// <summary>
        /// Uses the same two-pass filter as LocalProperties but for VisibilityMaterialProperty, and
        /// rebuilds the result on every call.
        /// </summary>
        public Property[] VisibleMaterialProperties()
        {
            var properties = ToArray(PropertyCollectionMode.All);

            int c = 0;
            foreach (var p in properties)
            {
                if (p.VisibilityMaterialProperty)
                    ++c;
            }

            var visibleProperties = new Property[c];

            c = 0;
            foreach (var p in properties)
            {
                if (p.VisibilityMaterialProperty)
                {
                    visibleProperties[c] = p;
                    ++c;
                }
            }

            return visibleProperties;
        }

        /// <summary>
        /// Linear search of any array by id using the == operator as defined for PropertyId. The
        /// first match in array order wins, and no match gives null.
        /// </summary>
        public static Property Find(Property[] properties, PropertyId id)
        {
            Property p = null;
            foreach (Property candidate in properties)
            {
                if (candidate.Id == id)
                {
                    p = candidate;
                    break;
                }
            }

            return p;
        }

	}
}
