/*
 * Acts as a property bag that a PropertyGrid can edit: it keeps a list of CustomProperty objects
 * and, through ICustomTypeDescriptor, reports each visible one as a property of its own. Drop-down
 * entries get a DropDownConverter, which reads its choices from DropDownItems on this same bag.
 * Entries added through Add point back to the bag, and their validators receive it. Clone makes a
 * deep copy by a binary serialization round trip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;


namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    [Serializable]
    public class CustomClass : ICustomTypeDescriptor
    {
        #region overrides
        public virtual void Clear()
        {
            list.Clear();
        }

        public int Count
        {
            get { return list.Count; }
        }

        #endregion

        #region clone entire object
        /// <summary>
        /// Return duplicate and completely independent copy CustomClass
        /// </summary>
        /// <returns>deep copy</returns>
        public CustomClass Clone()
        {
            // Every object reachable from the bag, including property values, validators and
            // reference objects, must be serializable or Serialize throws; Row and Column of each
            // property are NonSerialized and come back null in the copy.
            MemoryStream ms = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            //serialize the entire object to memory
            bf.Serialize(ms, this);
            // Rewinding is needed so Deserialize reads from the start of what was just written.
            ms.Seek(0, System.IO.SeekOrigin.Begin);
            //create a new (deep) copy by deserializing
            return bf.Deserialize(ms) as CustomClass;
        }
        #endregion

        #region Collection Operations - Functions to manipulate collection
        /// <summary>
        /// Underlying collection that holds the propertybag data.
        /// </summary>
        private List<CustomProperty> list = new List<CustomProperty>();

        public List<CustomProperty> List
        {
            get { return list; }
        }

        public List<string> DropDownItems = new List<string>();

        public void Add(CustomProperty Value) {
            // No check is made for duplicate names or GUIDs, so the lookups below return the
            // earliest of any duplicates.
            Value.PropertyBag = this;
            List.Add(Value); 
        }

        public void Remove(string Name)
        {
            foreach (CustomProperty c in List)
            {
                if (c.Name == Name)
                {
                    // Returning right after the removal stops the enumeration over a list that has
                    // just changed; only the first entry with that name is removed.
                    List.Remove(c);
                    return;
                }
            }
        }

        public void Remove(Guid aGuid)
        {
            foreach (CustomProperty c in List)
            {
                if (c.GUID == aGuid)
                {
                    List.Remove(c);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns null when no entry has the name; the comparison is exact and case-sensitive.
        /// </summary>
        public CustomProperty FindProperty(string Name)
        {
            CustomProperty found = null;
            foreach (CustomProperty c in List)
            {
                if (c.Name == Name)
                {
                    found = c;
                    break;
                }
            }
            return found;
        }
        public CustomProperty FindProperty(Guid guid)
        {
            CustomProperty found = null;
            foreach (CustomProperty c in List)
            {
                if (c.GUID == guid)
                {
                    found = c;
                    break;
                }
            }
            return found;
        }

        public CustomProperty this[int index]
        {
            get { return List[index]; }
            // Unlike Add, the setter stores the item without setting its PropertyBag.
            set { List[index] = value; }
        }

        #endregion

        #region Custom Type Descriptor Implementation

        public String GetClassName()
        {
            // Passing true for noCustomTypeDesc makes TypeDescriptor reflect on this type instead
            // of calling back into this ICustomTypeDescriptor implementation, which would recurse.
            return TypeDescriptor.GetClassName(this, true);
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public String GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }
        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attributes filter is not applied; hidden entries are left out, and the order
            // follows the list.
            PropertyDescriptorCollection collection = new PropertyDescriptorCollection(null);

            foreach (CustomProperty prop in list) 
            {
                // A local copy is needed because the foreach variable cannot be passed by ref.
                CustomProperty c = prop; 
                if (c.Visible)
                {
                    ArrayList a = new ArrayList();
                    if (c.IsDropDown)
                    {
                        a.Add(new TypeConverterAttribute(typeof(DropDownConverter)));
                    }
                    // The array is empty for ordinary entries and holds only the converter
                    // attribute for drop-downs.
                    Attribute[] myarr = (Attribute[])a.ToArray(typeof(Attribute));
                    collection.Add(new CustomPropertyDescriptor(ref c,myarr));
                }
            }
            return collection;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            // This overload returns the reflected public members of the class itself, not the bag
            // entries.
            return TypeDescriptor.GetProperties(this, true);
        }

        public Object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        #endregion
    }
}
