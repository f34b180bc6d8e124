/*
 * Pairs one process operation id with the three builders that serve it: a type-model builder, a
 * model builder and a view builder. The two model builders come as factories. Each is called on
 * the first read of its property, and the result is cached for the rest of the extension's life.
 * The view builder is passed in already built. The constructor is protected, so instances come
 * from derived classes that fix the three builder types.
 */
using System;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations
{
    internal class ProcessOperationExtension<TAddInputsTypeModelBuilder, TAddInputsModelBuilder, TAddInputsViewBuilder>
        : IProcessOperationExtension
        where TAddInputsTypeModelBuilder : IProcessOperationTypeModelBuilder
        where TAddInputsModelBuilder : IProcessOperationModelBuilder
        where TAddInputsViewBuilder : IProcessOperationViewBuilder
    {
        private readonly Func<TAddInputsTypeModelBuilder> m_TypeModelBuilderFactory;
        private readonly Func<TAddInputsModelBuilder> m_ModelBuilderFactory;
        /// <summary>
        /// Stays null until TypeModelBuilder is first read; then it holds the factory's result.
        /// </summary>
        private IProcessOperationTypeModelBuilder m_TypeModelBuilder;
        private IProcessOperationModelBuilder m_ModelBuilder;

        /// <summary>
        /// Rejects a null factory or a null view builder with ArgumentNullException. The id is
        /// stored unchecked.
        /// </summary>
        protected ProcessOperationExtension(ProcessOperationId id,
                                            Func<TAddInputsTypeModelBuilder> typeModelBuilderFactory,
                                            Func<TAddInputsModelBuilder> modelBuilderFactory,
                                            TAddInputsViewBuilder viewBuilder)
        {
            if (typeModelBuilderFactory == null)
            {
                throw new ArgumentNullException(nameof(typeModelBuilderFactory));
            }
            if (modelBuilderFactory == null)
            {
                throw new ArgumentNullException(nameof(modelBuilderFactory));
            }
            if (viewBuilder == null)
            {
                throw new ArgumentNullException(nameof(viewBuilder));
            }

            Id = id;
            m_TypeModelBuilderFactory = typeModelBuilderFactory;
            m_ModelBuilderFactory = modelBuilderFactory;
            ViewBuilder = viewBuilder;
        }

        public ProcessOperationId Id { get; }

        /// <summary>
        /// The factory runs on the first read only. If it returns null, the ?? sees null again on
        /// the next read and calls the factory once more.
        /// </summary>
        public IProcessOperationTypeModelBuilder TypeModelBuilder => m_TypeModelBuilder ?? (m_TypeModelBuilder = m_TypeModelBuilderFactory());

        public IProcessOperationModelBuilder ModelBuilder => m_ModelBuilder ?? (m_ModelBuilder = m_ModelBuilderFactory());

        public IProcessOperationViewBuilder ViewBuilder { get; }
    }
}
