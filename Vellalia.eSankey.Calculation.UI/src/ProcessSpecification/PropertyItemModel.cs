using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items;
using Vellalia.eSankey.Calculation.DomainModel.Properties;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    /// <summary>
    /// Immutable pair of property id and value. It raises no notifications, so a value is changed
    /// by replacing the entry in the list, which the owning list reports.
    /// </summary>
    public class PropertyItemModel
    {
        private readonly PropertyItem m_Item;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyItemModel"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public PropertyItemModel(PropertyItem item)
        {
            // The source item is kept only by this constructor. The id/value constructor leaves it
            // null.
            m_Item = item;
            PropertyId = item.Id;
            Value = item.Value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyItemModel"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="value">The value.</param>
        public PropertyItemModel(PropertyId id, double value)
        {
            PropertyId = id;
            Value = value;
        }

        /// <summary>
        /// Gets the property id.
        /// </summary>
        /// <value>The property id.</value>
        public PropertyId PropertyId { get; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public double Value { get; }
    }
}
