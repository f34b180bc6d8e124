/*
 * Stores per-entry property values keyed by an EntryProperty pair of entry and property, and falls
 * back to the property's default value when nothing has been set for that pair. Two indexers read
 * and write the same dictionary: one builds the key from an IEntry through EntryProperty.New, the
 * other from an EntryId and the property's Id. DefaultLocalPropertyValues reads a batch through
 * the IEntry indexer.
 */
using System.Collections.Generic;

using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Properties;

namespace Vellalia.eSankey.Calculation.DomainModel.EntryProperties
{
    public class EntryPropertyCollection
    {
        /// <summary>
        /// Holds only values that were explicitly assigned; defaults are never stored here.
        /// </summary>
        private Dictionary<EntryProperty, double> entryProperties;

        public Dictionary<EntryProperty, double> EntryProperties
        {
            get { return this.entryProperties; }
            // Replacing the dictionary swaps out every stored value at once; both indexers then
            // work on the new one.
            set { this.entryProperties = value; }
        }

        public EntryPropertyCollection()
        {
            this.entryProperties = new Dictionary<EntryProperty, double>();
        }

        public double this[IEntry entry, Property property]
        {
            get
            {
                var key = EntryProperty.New(entry, property);

                double result;
                // A missing key is not an error: the getter returns property.DefaultValue without
                // inserting it, so reads never grow the dictionary.
                if (!this.entryProperties.TryGetValue(key, out result))
                {
                    result = property.DefaultValue;
                }
                return result;
            }

            set
            {
                var key = EntryProperty.New(entry, property);
                // Indexer assignment adds or overwrites, so setting the same entry and property
                // twice keeps the last value.
                this.entryProperties[key] = value;
            }
        }

        public double this[EntryId entryId, Property property]
        {
            get
            {
                var key = new EntryProperty { EntryId = entryId, PropertyId = property.Id };

                double result;
                if (!this.entryProperties.TryGetValue(key, out result))
                {
                    result = property.DefaultValue;
                }
                return result;
            }

            set
            {
                var key = new EntryProperty { EntryId = entryId, PropertyId = property.Id };
                this.entryProperties[key] = value;
            }
        }

        /// <summary>
        /// The result matches availableLocalProperties index for index, and each slot holds the
        /// stored value or that property's default. For example, with two properties where only the
        /// first has a stored value of 4.2, the result is { 4.2, second.DefaultValue }. An empty
        /// input gives an empty array.
        /// </summary>
        public double[] DefaultLocalPropertyValues(IEntry entry, Property[] availableLocalProperties)
        {
            double[] defaultValues = new double[availableLocalProperties.Length];
            for (int index = 0; index < defaultValues.Length; index++)
            {
                defaultValues[index] = this[entry, availableLocalProperties[index]];
            }

            return defaultValues;
        }
    }
}
