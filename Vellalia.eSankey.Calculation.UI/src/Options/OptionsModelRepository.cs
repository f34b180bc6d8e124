/*
 * Maps between a model's stored domain options and the editable OptionsModel. Get loads the stored
 * options, or defaults when the model has none, and copies them into a new OptionsModel; Save
 * loads the stored object again, overwrites the mapped fields from the edited model and writes it
 * back. Convergence methods are converted by integer value between the two enum types.
 */
using System;
using Vellalia.eSankey.Calculation.DomainModel.Options;
using JetBrains.Annotations;

namespace Vellalia.eSankey.Calculation.UI.Options
{
    [Core.IoC]
    class OptionsModelRepository : IOptionsModelRepository
    {
        private readonly IOptionsRepository m_OptionsRepository;

        public OptionsModelRepository(IOptionsRepository optionsRepository)
        {
            if (optionsRepository == null)
            {
                throw new ArgumentNullException(nameof(optionsRepository));
            }

            m_OptionsRepository = optionsRepository;
        }
        
        [NotNull]
        public OptionsModel Get([NotNull] ModelId modelId)
        {
            if (modelId == null)
            {
                throw new ArgumentNullException(nameof(modelId));
            }

            DomainModel.Options.Options options;

            if (!m_OptionsRepository.TryGetOptions(modelId, out options))
            {
                // A model without stored options is shown with the domain defaults rather than
                // failing.
                options = DomainModel.Options.Options.CreateDefault();
            }

            // Values pass through the OptionsModel setters, so out-of-range stored values arrive
            // clamped: a stored DS_Damping of 1.2 is shown as 0.9, and Save then writes 0.9 back.
            return new OptionsModel(modelId)
            {
                Tolerance = options.Tolerance,
                DS_Damping = options.DS_Damping,
                Approach = options.Approach,
                ConvergenceMethod = Translate(options.ConvergenceMethod),
                Language = options.Language,
                MaxNumberOfLoops = options.MaxNumberOfLoops,
                Script = options.Script,
                SimulationSteps = options.SimulationSteps,
                SimulationMethod = options.SimulationMethod,
                WS_LowerBound = options.WS_LowerBound,
                WS_UpperBound = options.WS_UpperBound,
                WS_Wait = options.WS_Wait
            };
        }

        public static ConvergenceMethodModel Translate(DomainModel.Options.ConvergenceMethod method)
        {
            int value = (int)method;

            // Converts by numeric value; a value that Enum<ConvergenceMethodModel>.IsDefined
            // rejects falls back to Wegstein.
            return Enum<ConvergenceMethodModel>.IsDefined(value) ? (ConvergenceMethodModel)value : ConvergenceMethodModel.Wegstein;
        }

        public static DomainModel.Options.ConvergenceMethod Translate(ConvergenceMethodModel method)
        {
            int value = (int)method;

            // The same mapping in reverse, with ClassicWegstein as the fallback for an undefined
            // value.
            return Enum<DomainModel.Options.ConvergenceMethod>.IsDefined(value) ? (DomainModel.Options.ConvergenceMethod)value : DomainModel.Options.ConvergenceMethod.ClassicWegstein;
        }

        public void Save([NotNull] OptionsModel optionsModel)
        {
            if (optionsModel == null)
            {
                throw new ArgumentNullException(nameof(optionsModel));
            }

            DomainModel.Options.Options options;

            // Starting from the stored object instead of a new one means any Options members not
            // assigned below keep their stored values.
            if (!m_OptionsRepository.TryGetOptions(optionsModel.ModelId, out options))
            {
                options = DomainModel.Options.Options.CreateDefault();
            }

            options.Tolerance = optionsModel.Tolerance;
            options.DS_Damping = optionsModel.DS_Damping;
            options.Approach = optionsModel.Approach;
            options.ConvergenceMethod = Translate(optionsModel.ConvergenceMethod);
            options.Language = optionsModel.Language;
            options.MaxNumberOfLoops = optionsModel.MaxNumberOfLoops;
            options.Script = optionsModel.Script;
            options.SimulationSteps = optionsModel.SimulationSteps;
            options.SimulationMethod = optionsModel.SimulationMethod;
            options.WS_LowerBound = optionsModel.WS_LowerBound;
            options.WS_UpperBound = optionsModel.WS_UpperBound;
            options.WS_Wait = optionsModel.WS_Wait;

            m_OptionsRepository.Save(optionsModel.ModelId, options);
        }
    }
}
