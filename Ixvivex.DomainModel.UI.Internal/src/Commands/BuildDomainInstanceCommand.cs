/*
 * Supplies the build step for the generic base command: DoBuildInstance hands the save flag to the
 * builder's BuildInstance and reports success, so any failure leaves this method as an exception
 * from BuildInstance rather than as a failed result.
 */
using Ixvivex.DomainModel.UI.Commands;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.WinForms.Dialogs;
using Ixvivex.UI.Workbench;
using Ixvivex.DomainModel.UI;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Rules;
using Ixvivex.DomainModel;
using Ixvivex.Core.Runtime.Contexts;

namespace Ixvivex.DomainModel.UI.Internal.Commands {
    internal class BuildDomainInstanceCommand : BuildDomainInstanceCommandBase<IDomainInstanceBuilder> {

		public BuildDomainInstanceCommand(IContextService contextService, IDomainModelService domainModelService)
			: base(contextService, domainModelService) {
		}

        protected override IExecutionResult DoBuildInstance(IExecutionArguments argumemts, IDomainInstanceBuilder builder, bool save) {
            builder.BuildInstance(save);
            // Success is reported as soon as BuildInstance returns; the builder's own outcome is
            // not inspected here.
            return ExecutionResult.CreateSuccess();
        }
	}
}
