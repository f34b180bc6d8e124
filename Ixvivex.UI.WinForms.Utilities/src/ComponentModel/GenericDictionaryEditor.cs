using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace Ixvivex.UI.WinForms.Utilities.ComponentModel
{
    /// <summary>
    /// Edits a Dictionary as a list of DictionaryEntry items; the new() constraints let
    /// CreateInstance build a fresh key and value.
    /// </summary>
    public class GenericDictionaryEditor<TKey, TValue> : CollectionEditor where TKey : new() where TValue : new()
    {
        #region Properties

        /// <summary>
        /// Set by EditValue and again by GetItems to the dictionary being edited; null when that
        /// value is not a Dictionary&lt;TKey, TValue&gt;.
        /// </summary>
        private Dictionary<TKey, TValue> m_Dictionary;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionEditor">CollectionEditor</see> class using the
        /// specified data type for the collection.
        /// </summary>
        /// <param name="type">The data type of the collection for this editor to edit.</param>
        public GenericDictionaryEditor(Dictionary<TKey, TValue> type) : base(typeof(DictionaryEntry))
        {
        }

        /// <summary>
        /// Gets a value indicating whether the specified object can be removed from the collection.
        /// </summary>
        /// <param name="value">The object to remove from the collection. </param>
        /// <returns>
        /// <b>true</b> if the given object value can be removed from the specified collection; otherwise, <b>false</b>.
        /// </returns>
        protected override bool CanRemoveInstance(object value)
        {
            // Every entry may be removed, whatever its key or value.
            return true;
        }

        /// <summary>
        /// Gets the items of the specified collection using the specified object instance.
        /// </summary>
        /// <param name="editValue">An instance of the collection to retrieve items from.</param>
        /// <returns>An array of the collection's members contained in the specified collection.</returns>
        protected override object[] GetItems(object editValue)
        {
            // The edit value must be a Dictionary<TKey, TValue>; any other value makes the cast
            // give null and reading Count then throws.
            m_Dictionary = editValue as Dictionary<TKey, TValue>;
            List<object> list = new List<object>(m_Dictionary.Count);
            foreach (KeyValuePair<TKey, TValue> kvp in m_Dictionary)
            {
                // DictionaryEntry is a struct, so each item holds its own copy of the key and
                // value references, not a live dictionary slot.
                DictionaryEntry de = new DictionaryEntry(kvp.Key, kvp.Value);
                list.Add(de);
            }
            // Items follow the dictionary's enumeration order, and an empty dictionary gives an
            // empty array.
            object[] array = new object[list.Count];
            list.CopyTo(array, 0);
            return array;
        }

        /// <summary>
        /// Gets an <see cref="System.Collections.IList">IList</see> containing the objects of the specified object
        /// instance.
        /// </summary>
        /// <param name="instance">An instance of the collection to retrieve items from.</param>
        /// <returns>An array of the collection's members contained in the specified collection.</returns>
        protected override IList GetObjectsFromInstance(object instance)
        {
            return base.GetObjectsFromInstance(instance);
        }

        /// <summary>
        /// Sets the specified array of items as collection members into the specified instance using the specified
        /// object instance.
        /// </summary>
        /// <param name="editValue">An instance of the collection to retrieve items from.</param>
        /// <param name="value">An array of items to add to the object.</param>
        /// <returns>An instance of the object.</returns>
        protected override object SetItems(object editValue, object[] value)
        {
            Dictionary<TKey, TValue> dictionary = editValue as Dictionary<TKey, TValue>;
            if (dictionary == null)
            {
                return base.SetItems(editValue, value);
            }
            dictionary.Clear();
            foreach (DictionaryEntry de in value)
            {
                dictionary[(TKey)de.Key] = (TValue)de.Value;
            }
            return dictionary;
        }

        /// <summary>
        /// Creates a new collection item of the specified type.
        /// </summary>
        /// <param name="itemType">The type to create.</param>
        /// <returns>The new item.</returns>
        protected override object CreateInstance(Type itemType)
        {
            // Each new item starts from parameterless-constructed values, which for value types
            // are their defaults, e.g. 0 for int.
            TKey key = new TKey();
            TValue value = new TValue();
            return new DictionaryEntry(key, value);
        }

        /// <summary>
        /// Retrieves an array containing members types that can be contained by the collection.
        /// </summary>
        /// <returns>An array of item types that this collection can contain.</returns>
        protected override Type[] CreateNewItemTypes()
        {
            // Offering only DictionaryEntry matches the single item type that CreateInstance
            // builds.
            return new Type[] { typeof(DictionaryEntry) };
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Stored before the base editor runs, so the editing steps see the dictionary of the
            // current call.
            m_Dictionary = value as Dictionary<TKey, TValue>;
            return base.EditValue(context, provider, value);
        }

        /// <summary>
        /// When overridden in a derived class, determines which data type to use when creating new instances of items
        /// contained in the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="System.Type">Type</see> indicating the type of collection to create.
        /// </returns>
        protected override Type CreateCollectionItemType()
        {
            return typeof(DictionaryEntry);
        }
    }
}
