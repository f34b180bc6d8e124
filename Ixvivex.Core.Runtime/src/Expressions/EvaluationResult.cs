namespace Ixvivex.Core.Runtime.Expressions
{
    /// <summary>
    /// Represents a result of an evaluation by an expression.
    /// </summary>
    public sealed class EvaluationResult : IEvaluationResult
    {
        /// <summary>
        /// Constructor accepting a value of the result.
        /// </summary>
        /// <param name="value">
        /// Value of evaluation result.
        /// </param>
        public EvaluationResult(EvaluationResultValue value)
        {
            Value = value;
        }

        private const string FalseValue = "False";
        private const string TrueValue = "True";
        private const string UndefinedValue = "Undefined";

        /// <summary>
        /// Shared singletons returned by the static properties.
        /// </summary>
        private static readonly EvaluationResult m_True =
            new EvaluationResult(EvaluationResultValue.True);

        private static readonly EvaluationResult m_False =
            new EvaluationResult(EvaluationResultValue.False);

        private static readonly EvaluationResult m_Undefined =
            new EvaluationResult(EvaluationResultValue.Undefined);

        /// <summary>
        /// The evaluation result value.
        /// </summary>
        public EvaluationResultValue Value { get; private set; }

        /// <summary>
        /// True result. 
        /// </summary>
        public static EvaluationResult True
        {
            get { return m_True; }
        }

        /// <summary>
        /// False result. 
        /// </summary>
        public static EvaluationResult False
        {
            get { return m_False; }
        }

        /// <summary>
        /// Undefined result. 
        /// </summary>
        public static EvaluationResult Undefined
        {
            get { return m_Undefined; }
        }

        /// <summary>
        /// Returns a NOT evaluation result , that is,
        /// a result with a reversed value.
        /// </summary>
        /// <param name="result">
        /// Result to reverse.
        /// </param>
        public static IEvaluationResult Not(IEvaluationResult result)
        {
            // Compares by value, so a separately built result holding True or False is reversed too.
            if (result != null && result.Value == EvaluationResultValue.True) return False;
            else if (result != null && result.Value == EvaluationResultValue.False) return True;
            else return Undefined;
        }

        /// <summary>
        /// Converts the result to a string.
        /// </summary>
        /// <returns>
        /// String containing the result.
        /// </returns>
        public override string ToString()
        {
            switch (Value)
            {
                case EvaluationResultValue.Undefined:
                    return UndefinedValue;
                case EvaluationResultValue.True:
                    return TrueValue;
                case EvaluationResultValue.False:
                    return FalseValue;
                default:
                    // Reached only for an enum value outside the three defined ones.
                    return "OutOfRange";
            }
        }
    }
}
