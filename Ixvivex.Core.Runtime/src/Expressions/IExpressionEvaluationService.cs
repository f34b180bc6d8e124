namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// Evaluates expressions and reads them from XML.
    /// </summary>
    public interface IExpressionEvaluationService
    {
        bool TryGetExpression(string id, out IExpression expression);

        bool TryGetPropertyTester(string property, out PropertyTester propertyTester);

        /// <summary>
        /// Gets a copy of the context with the variables of the evaluation context providers added.
        /// </summary>
        IEvaluationContext EnrichEvaluationContext(IEvaluationContext evaluationContext);

        IEvaluationResult Evaluate(IExpression expression, IEvaluationContext context);

        IEvaluationReference EvaluateToReference(IExpression expression);

        IExpression Xml2Expression(string expressionXml);

        IEvaluationReference Xml2Reference(string expressionXml);
    }
}
