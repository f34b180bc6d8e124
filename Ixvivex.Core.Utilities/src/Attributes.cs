#region Resharper Function Generation Code Annotation Attributes

using System;
using System.Collections.Generic;

namespace Ixvivex.Core.Utilities
{
	/// <summary>
	/// Marks a method whose named parameter is a composite format string, so analysis tools can
	/// check the arguments against its placeholders.
	/// </summary>
	[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
	public sealed class StringFormatMethodAttribute : Attribute 
	{
    private readonly string m_MyFormatParameterName;

    public StringFormatMethodAttribute(string formatParameterName) 
    {
			m_MyFormatParameterName = formatParameterName;
    }

    public string FormatParameterName 
    {
      get { return m_MyFormatParameterName; }
    }
	}

  /// <summary>
  /// Marks a parameter that must receive the name of one of the calling method's parameters, as
  /// passed to ArgumentNullException.
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
  public sealed class InvokerParameterNameAttribute : Attribute { }

  /// <summary>
  /// Indicates that the marked method performs assertion of something.
  /// Method that has similar behaviour as <see cref="System.Diagnostics.Debug.Assert"/>
  /// and additional <see cref="AssertionConditionAttribute"/> attribute
  /// is more complete variant of assertion method.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
  public sealed class AssertionMethodAttribute : Attribute { }

  /// <summary>
  /// Indicates the condition parameter of the assertion method.
  /// The method itself should be marked by <see cref="AssertionMethodAttribute"/>
  /// attribute. The mandatory argument of the attribute is the assertion type
  /// (<see cref="AssertionConditionType"/>). You can add several attributes by one argument,
  /// including optionally assertion condition state with another attribute
  /// (all boolean state condition attributes can be only one per parameter).
  /// </summary>
  [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
  public sealed class AssertionConditionAttribute : Attribute
  {
    private readonly AssertionConditionType m_MyConditionType;

    public AssertionConditionAttribute(AssertionConditionType conditionType)
    {
      m_MyConditionType = conditionType;
    }

    public AssertionConditionType ConditionType
    {
      get { return m_MyConditionType; }
    }
  }

  /// <summary>
  /// Indicates that the marked method unconditionally terminates control flow execution.
  /// For example, it could unconditionally throw exception.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method, AllowMultiple=false, Inherited=true)]
  public sealed class TerminatesProgramAttribute : Attribute {}

  /// <summary>
  /// Analysis tools expect a null check before the marked element is dereferenced.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property |
                  AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = false, Inherited = true)]
  public sealed class CanBeNullAttribute : Attribute { }

  /// <summary>
  /// The marked element is expected never to hold null, so analysis tools flag null assignments to
  /// it.
  /// </summary>
  [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property |
                  AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = false, Inherited = true)]
  public sealed class NotNullAttribute : Attribute { }

  /// <summary>
  /// Instances of marked types should be compared with Equals, not with == or !=.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = false, Inherited = true)]
  public sealed class CannotApplyEqualityOperatorAttribute : Attribute { }

  /// <summary>
  /// Classes marked with the attribute this decorates must derive from the listed types. It is
  /// applied to itself here, so it can only go on attribute classes.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
  [BaseTypeRequired(typeof(Attribute))]
  public sealed class BaseTypeRequiredAttribute : Attribute
  {
    private readonly Type[] m_MyBaseTypes;

    public BaseTypeRequiredAttribute(Type[] baseTypes)
    {
      m_MyBaseTypes = baseTypes;
    }

    /// <summary>
    /// Wraps the single type in a one-element array.
    /// </summary>
    public BaseTypeRequiredAttribute(Type baseType) : this(new [] { baseType })
    {
    }

    public IEnumerable<Type> BaseTypes
    {
      get { return m_MyBaseTypes; }
    }
  }
  
  /// <summary>
  /// Inherited = false, so marking a base class does not mark derived classes as used.
  /// </summary>
  [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
  public class UsedImplicitlyAttribute : Attribute
  {
    [UsedImplicitly] public ImplicitUseFlags Flags { get; private set; }

    public UsedImplicitlyAttribute() : this(ImplicitUseFlags.Default) { }
    public UsedImplicitlyAttribute(ImplicitUseFlags flags) { Flags = flags; }
  }

  /// <summary>
  /// Should be used on attributes and causes ReSharper
  /// to not mark symbols marked with such attributes
  /// as unused (as well as by other usage inspections)
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
  public class MeansImplicitUseAttribute : Attribute
  {
    [UsedImplicitly] public ImplicitUseFlags Flags { get; private set; }

    [UsedImplicitly]
    public MeansImplicitUseAttribute() : this(ImplicitUseFlags.Default) { }

    [UsedImplicitly]
    public MeansImplicitUseAttribute(ImplicitUseFlags flags) { Flags = flags; }
  }
  #endregion
}
