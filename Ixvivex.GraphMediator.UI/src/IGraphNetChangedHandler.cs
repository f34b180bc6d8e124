using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Logging;
using Ixvivex.GraphMediator.UI.Configuration;

namespace Ixvivex.GraphMediator.UI
{
    /// <summary>
    /// A event handler for a <see cref="GraphNetChangedEventArgs"/>
    /// </summary>
    public interface IGraphNetChangedHandler
    {
        /// <summary>
        /// Evaluates the event change types and executes the appropriate controller method to handle the change.
        /// </summary>
        /// <param name="changedEventArgses">The changed event argses.</param>
        /// <param name="graphicalController">The graphical controller.</param>
        /// <returns>A list of graphical objects effected.</returns>
        IEnumerable<IGraphicalObject> EvaluateEventTypesAndExecute(IEnumerable<GraphNetChangedEventArgs> changedEventArgses, IGraphicalController graphicalController, ConnectArguments args);
    }
}
