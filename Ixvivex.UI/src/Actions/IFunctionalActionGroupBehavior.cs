using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.UI.Actions
{
    /// <summary>
    /// This interface describes the interaction logic between several commands (or indication sources). This
    /// interaction logic is a resource based on action observation functionality. Its functionality is
    /// restrictrictedly encapsulated in the functional action group. Thus it can be used as a plugin
    /// for actions. It can control commands in several ways:
    /// a) Redo command execution b) Remove listeners in order to avoid recursions. c) Execute other commands
    /// d) Not executing other commands. </p><p> This Interface has to be implemented by all configured
    /// actions.
    /// </summary>
    public interface IFunctionalActionGroupBehavior : IConfigurable<IFunctionalActionGroup>
    {
        /// <summary>
        /// Returns the id of the behavior.
        /// </summary>
        string Id { get; }

		/// <summary>
		/// Applies the behavior with the specified arguments.
		/// </summary>
        void Apply(FunctionalActionGroupBehaviorArguments arguments);

		/// <summary>
		/// Gets a bool value indicating whether the underlying <see cref="IFunctionalActionGroup"/>
		/// needs to be notified when actions are executed.
		/// </summary>
		bool NotifyWhenActionsAreExecuted { get; }
    }
}
