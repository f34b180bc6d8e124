using System.Collections.Generic;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// An object that stores the values of its extending properties itself.
    /// </summary>
    public interface IPropertyExtendable
    {
        /// <summary>
        /// Gets the values of the extending properties by property name.
        /// </summary>
        IDictionary<string, object> ExtendingPropertyValues { get; }

        void ExtendingPropertyChanging(string propertyName, object oldValue, object newValue);

        void ExtendingPropertyChanged(string propertyName, object oldValue, object newValue);
    }
}
