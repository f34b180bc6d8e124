using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using Ixvivex.Core.Utilities;

namespace Ixvivex.DomainModel.Default
{
  /// <summary>
  /// Converter for <see cref="DomainBase"/> type properties. Provides a description of the instance.
  /// </summary>
  /// <remarks>
  /// Currently not being used.
  /// </remarks>
  class DomainBaseConverter : ExpandableObjectConverter
  {
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string) && (value is IDomainBase))
      {
        return ((IDomainBase)value).ToString();
      }
      // Describes the instance for designer serialization by its public parameterless constructor
      // with no arguments; true marks the description as complete.
      if (destinationType == typeof(InstanceDescriptor)) 
      {
        ConstructorInfo creator = value.GetInstanceType().
          GetConstructor(Type.EmptyTypes);
        return new InstanceDescriptor(creator,null,true);
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
