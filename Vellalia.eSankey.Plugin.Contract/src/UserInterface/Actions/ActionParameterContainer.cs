/*
 * Bundles the ActionElement that triggered an action with its named parameters, which are copied
 * into a private dictionary of ActionParameter entries. Callers read typed values through
 * TryGetParameter or get a fresh plain dictionary back through ToDictionary.
 */
using System.Collections.Generic;
using System.Linq;
using Vellalia.eSankey.Plugin.Contract.DomainModel;
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;
using Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Actions
{
    public class ActionParameterContainer
    {
        private readonly Dictionary<string, ActionParameter> m_ActionParameters;

        public ActionParameterContainer(
            ActionElement actionElement, 
            IDictionary<string, object> parameters)
        {
            ActionElement = actionElement;
            // The copy uses the default string comparer, whatever comparer the source dictionary
            // had, and it throws if parameters is null.
            m_ActionParameters = parameters.ToDictionary(p => p.Key, p => new ActionParameter(p.Key, p.Value));
        }

        public ActionElement ActionElement { get; }

        public string Sender => ActionElement.TypeName;

        public bool TryGetParameter<T>(string key, out T parameter)
        {
            if (!m_ActionParameters.TryGetValue(key, out ActionParameter actionParameter))
            {
                parameter = default(T);
                return false;
            }

            // The pattern match fails for null values and for other types: a stored boxed int 5
            // requested as long returns false.
            if (actionParameter.Value is T t)
            {
                parameter = t;
                return true;
            }

            parameter = default(T);
            return false;
        }

        public IDictionary<string, object> ToDictionary()
        {
            // A new dictionary is built on each call, so adding or removing entries in it leaves
            // the container unchanged.
            return m_ActionParameters.ToDictionary(ap => ap.Value.Key, ap => ap.Value.Value);
        }
    }
}
