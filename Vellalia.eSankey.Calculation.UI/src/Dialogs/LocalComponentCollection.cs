using System;
using Vellalia.eSankey.Calculation.DomainModel;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Properties;

namespace Vellalia.eSankey.Calculation.UI.Dialogs
{
    /// <summary>
    /// The components of an entry as a property bag: one property per component entry, keyed by
    /// the entry's Guid, holding its quantity.
    /// </summary>
    [Serializable]
    public class LocalComponentCollection : CustomClass
    {
        public void Add(IEntry material, double value)
        {
            Add(new CustomProperty(material.Id.Guid, material.Name, material.Name, "Components", typeof(double), value, false, true,
                material.UnitName, null, material));
        }
    }

    /// <summary>
    /// The local properties of an entry as a property bag: one property per property, keyed by its
    /// Guid, holding its value.
    /// </summary>
    [Serializable]
    public class LocalPropertyCollection : CustomClass
    {
        public void Add(Property property, double value)
        {
            Add(new CustomProperty(property.Id.Guid, property.Name, property.Name, "Properties", typeof(double), value, false, true,
                property.Description, null, property));
        }
    }
}
