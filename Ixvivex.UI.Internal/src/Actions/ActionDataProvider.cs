/*
 * Builds the list of child actions for a data-binding request by reading the named parameters
 * "action", "context" and the optional "greatestCommonType", then handing them to the action
 * service. The constructor receives the service that does the work, and GetData is the single
 * entry point that checks its input and makes one call to it.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.DataBinding;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Actions;
using System;
using System.Collections.Generic;

namespace Ixvivex.UI.Internal.Actions
{
    [DataProvider("ixvivex.ui.dataBinding.dataProviders.action", "ixvivex.ui.internal", typeof(ActionDataProvider))]
    public class ActionDataProvider : IDataProvider
    {
        private IActionService ActionService
        {
            get;
            set;
        }

        public ActionDataProvider(IActionService actionService)
        {
            ActionService = actionService;
        }

        /// <summary>
        /// Parameters are matched by Id and the first match wins. Missing or wrongly typed "action"
        /// and "context" entries throw ArgumentException, and a null array throws
        /// ArgumentNullException. The parameters forwarded to the service are the action's own, not
        /// the ones passed in here.
        /// </summary>
        public object[] GetData(Ixvivex.Core.Runtime.Parameterization.IParameter[] parameters)
        {
            if (parameters == null)
            {
                throw new System.ArgumentNullException();
            }

            List<IParameter> parameterList = new List<IParameter>(parameters);

            // Get parameter "action".
            IParameter parameter = parameterList.Find(p => p.Id == "action");

            if (parameter == null)
            {
                throw new System.ArgumentException("Parameter 'action' missing!");
            }

            if (!(parameter.Value is IAction))
            {
                throw new System.ArgumentException("Parameter 'action' must be of type IAction!");
            }

            IAction action = parameter.Value as IAction;

            // Get parameter "context".
            parameter = parameterList.Find(p => p.Id == "context");

            if (parameter == null)
            {
                throw new ArgumentException("Parameter 'context' missing!");
            }

            object context = parameter.Value;

            if (context == null)
            {
                throw new ArgumentException("Parameter 'context' must not ne null!");
            }

            // By default the runtime type of the context decides which configured actions apply. A
            // "greatestCommonType" parameter whose value is a Type replaces it, and a value of any
            // other type is ignored.
            Type greatestCommonType = context.GetInstanceType();

            // Optional: Get parameter 'greatestCommonType' / of type Type.
            parameter = parameterList.Find(p => p.Id == "greatestCommonType");

            if (parameter != null && parameter.Value is Type)
            {
                greatestCommonType = parameter.Value as Type;
            }

            // Returns the actions whose ParentId equals the given action's Id. For example, an
            // action with Id "edit" and a context object yields the visible actions configured for
            // that object's type whose parent is "edit". A string context is treated as a target
            // id instead.
            return ActionService.CreateChildActions(greatestCommonType, context, action.Id, action.Parameters);
        }

        public string Id
        {
            get { return "ixvivex.ui.dataBinding.dataProviders.action"; }
        }
    }
}
