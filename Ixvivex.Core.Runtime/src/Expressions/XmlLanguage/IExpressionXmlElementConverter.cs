namespace Ixvivex.Core.Runtime.Expressions.XmlLanguage
{
    /// <summary>
    /// Converts an element of the XML expression language into an expression.
    /// </summary>
    public interface IExpressionXmlElementConverter
    {
        void ApplyAttribute(string name, string value);

        void ApplyTerms(IExpression[] terms);

        IExpression ToExpression();
    }
}
