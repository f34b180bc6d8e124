/*
 * Bundles the three parts of one operation type under its Id: a converter to a process
 * specification, a builder for the stored operation, and a validator. The converter and validator
 * are created by their factories on first use and then reused. The builder is passed in
 * ready-made.
 */
using System;

namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations
{
	internal class ProcessOperationExtension<TConvertor, TBuilder, TValidator> : IProcessOperationExtension 
        where TConvertor : IConvertProcessOperationToSpecification
		where TBuilder : IProcessOperationBuilder
		where TValidator : ProcessOperationValidator
	{
        private IConvertProcessOperationToSpecification m_Convertor;

	    private ProcessOperationValidator m_Validator;

		/// <summary>
		/// Each factory and the builder must be non-null. The factories are only stored here and
		/// are not invoked until the matching property is first read.
		/// </summary>
		protected ProcessOperationExtension(ProcessOperationId id, Func<TConvertor> convertorFactory, TBuilder builder, Func<TValidator> validatorFactory)
		{
		    if (convertorFactory == null)
		        throw new ArgumentNullException("convertorFactory");
			if (builder == null)
				throw new ArgumentNullException("builder");
			if (validatorFactory == null)
				throw new ArgumentNullException("validatorFactory");
		    m_ConvertorFactory = convertorFactory;
			Id = id;
			Builder = builder;
			m_ValidatorFactory = validatorFactory;
		}

		public ProcessOperationId Id { get; }

		public IConvertProcessOperationToSpecification Convertor
		{
			// The first read calls the factory and caches its result. Later reads return the same
			// converter unless the factory returned null, in which case it is called again.
			get { return m_Convertor ?? (m_Convertor = m_ConvertorFactory()); }
		}

		public IProcessOperationBuilder Builder { get; }

		private readonly Func<TValidator> m_ValidatorFactory;

		private readonly Func<TConvertor> m_ConvertorFactory;

		public ProcessOperationValidator Validator
		{
			// Same lazy caching as Convertor, applied to the validator factory.
			get { return m_Validator ?? (m_Validator = m_ValidatorFactory()); }
		}
	}
}
