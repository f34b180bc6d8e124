using System;
using Vellalia.eSankey.Calculation.DomainModel.Options;

namespace Vellalia.eSankey.Calculation.Engine.Engine
{
    /// <summary>
    /// The solver settings the engine honours.
    /// </summary>
    public interface ICalculationOptions
    {
        /// <summary>
        /// Largest residual (relative to the size of the values) an equation may keep.
        /// </summary>
        double Tolerance { get; }

        /// <summary>
        /// Most iterations the solver spends on the loops of the net.
        /// </summary>
        int MaxNumberOfLoops { get; }
    }

    public class CalculationOptions : ICalculationOptions
    {
        public CalculationOptions(Options options)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }
            Tolerance = options.Tolerance;
            MaxNumberOfLoops = options.MaxNumberOfLoops;
        }

        public double Tolerance { get; }
        public int MaxNumberOfLoops { get; }
    }
}
