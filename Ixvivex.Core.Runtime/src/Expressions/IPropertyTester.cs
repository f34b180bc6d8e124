namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// Tests properties of objects in expressions (<c>test</c> elements).
    /// </summary>
    public interface IPropertyTester
    {
        string Properties { get; }

        string Implementation { get; }

        string Namespace { get; }

        string Types { get; }

        bool Handles(string nspace, string property);

        bool Test(IEvaluationContext context, string property, object[] args, object expectedValue);
    }
}
