/*
 * Declares a saved-state object with settable information and its saved type. It also creates a
 * related instance, either generically or from arguments.
 */
using System;

namespace Vellalia.Common.Core.Memento
{
    public interface IMemento
    {
        IMementoInformation Information
        {
            get; set;
        }
        Type SavedType
        {
            get;
        }

        T CreateRelatedInstance<T>() where T : IMementoSupporter;

        object CreateRelatedInstance(params object[] args);
    }
}
