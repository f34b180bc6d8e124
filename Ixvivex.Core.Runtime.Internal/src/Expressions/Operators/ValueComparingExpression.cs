/*
 * Base for expressions that test a named property against a string Value. A subclass passes
 * ComparePropertyAndValue two things: whether the property exists, and its current value. With no
 * Value, only the Undefined and Exists operators are accepted and they test existence. Exists
 * always tests existence alone, and any other operator tests for equality. Equality converts Value
 * to the property's type when that type is bool, float or int, and otherwise compares the ToString
 * text. The name is reported as a variable access, and cloning copies all four settings.
 */
using Ixvivex.Core.Runtime.Expressions;

namespace Ixvivex.Core.Runtime.Internal.Expressions.Operators
{
  abstract class ValueComparingExpression : Expression
  {
    /// <summary>
    /// Only these exact lowercase spellings are treated as boolean literals.
    /// </summary>
    const string FalseValue = "false";
    const string TrueValue = "true";
    string m_Name;
    string m_Value;
    PropertyComparisonOperator m_Operator;
    bool m_SupressValueConversion;

    public string Name
    {
      get
      {
        return this.m_Name;
      }
      set
      {
        if (null == value)
        {
          throw new System.ArgumentNullException("value");
        }
        if (string.Empty == value)
        {
          throw new System.ArgumentException("value");
        }
        this.m_Name = value;
      }
    }

    public string Value
    {
      get
      {
        return this.m_Value;
      }
      set
      {
        this.m_Value = value;
      }
    }

    public PropertyComparisonOperator Operator
    {
      get
      {
        return this.m_Operator;
      }
      set
      {
        this.m_Operator = value;
      }
    }

    public bool SupressValueConversion
    {
      get
      {
        return this.m_SupressValueConversion;
      }
      set
      {
        this.m_SupressValueConversion = value;
      }
    }

    protected IEvaluationResult ComparePropertyAndValue(bool valueProviderExists, object actualValue)
    {
      // A null or empty Value means no value to compare, so only existence checks can be answered.
      if (string.IsNullOrEmpty(this.Value))
      {
        if ((this.Operator == PropertyComparisonOperator.Undefined) || (this.Operator == PropertyComparisonOperator.Exists))
        {
            if (false == valueProviderExists)
            {
                return EvaluationResult.False;
            }
            else
            {
                return EvaluationResult.True;
            }
        }
        else
        {
            throw new ExpressionEvaluationException("Cannot evaluate expression (Operator is expected to be 'Undefined' or 'Exists' if no Value is assigned).");
        }
      }
      else if (this.Operator == PropertyComparisonOperator.Exists)
      {
        if (false == valueProviderExists)
        {
          return EvaluationResult.False;
        }
        else
        {
          return EvaluationResult.True;
        }
      }
      else
      {
        // A missing property makes an equality test an error instead of returning False.
        if (false == valueProviderExists)
        {
          throw new ExpressionEvaluationException(string.Format("Cannot evaluate expression value ({0} is a property of the instance under examination).", new object[] { this.Name }));
        }
        // A null property value never equals a non-empty Value.
        if (null == actualValue)
        {
          return EvaluationResult.False;
        }
        // Compares raw text: a bool property true against Value "true" gives False, because
        // true.ToString() is "True".
        if (this.SupressValueConversion)
        {
          if (actualValue.ToString() != this.Value)
          {
            return EvaluationResult.False;
          }
          else
          {
            return EvaluationResult.True;
          }
        }
        // For Value "True" this branch is skipped, but the final text comparison still matches a
        // true bool, because its ToString is "True".
        if (this.Value == TrueValue || this.Value == FalseValue)
        {
          if (actualValue.GetType() == typeof(bool))
          {
            bool actualBoolValue = this.Value == TrueValue ? true : false;

            if ((bool)actualValue != actualBoolValue)
            {
              return EvaluationResult.False;
            }
            else
            {
              return EvaluationResult.True;
            }
          }
        }

        float expectedFloatValue;
        // The float path needs a dot in Value: "2.5" is parsed and compared with a float 2.5f,
        // while "2" against 2f falls through to the text comparison.
        if (this.Value.Contains(".") && actualValue.GetType() == typeof(float) && ParseHelper.TryParseFloat(this.Value, out expectedFloatValue))
        {
          if ((float)actualValue != expectedFloatValue)
          {
            return EvaluationResult.False;
          }
          else
          {
            return EvaluationResult.True;
          }
        }
        else if (actualValue.GetType() == typeof(int))
        {
          int expectedIntValue;

          if (ParseHelper.TryParseInt(this.Value, out expectedIntValue))
          {
            if ((int)actualValue != expectedIntValue)
            {
              return EvaluationResult.False;
            }
            else
            {
              return EvaluationResult.True;
            }
          }
        }

        // Fallback for every other type, and for conversions that did not apply.
        if (actualValue.ToString() != this.Value)
        {
          return EvaluationResult.False;
        }
        else
        {
          return EvaluationResult.True;
        }
      }
    }

    /// <summary>
    /// The name is all this expression reads from the context.
    /// </summary>
    public override void CollectExpressionInfo(ExpressionInformation info)
    {
      info.AddVariableNameAccess(this.Name);
    }

    protected override void CloneProperties(IExpression clone)
    {
      base.CloneProperties(clone);
      ValueComparingExpression concrete = (ValueComparingExpression)clone;
      concrete.m_Name = this.m_Name;
      concrete.m_Operator = this.m_Operator;
      concrete.m_SupressValueConversion = this.m_SupressValueConversion;
      concrete.m_Value = this.m_Value;
    }
  }
}
