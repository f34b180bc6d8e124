/*
 * Base class for process operation view models. It requires a non-null view service and keeps it
 * for subclasses. It reports errors through INotifyDataErrorInfo only as one flag: subclasses set
 * HasErrors, and each real change raises ErrorsChanged with the name HasErrors. GetErrors returns
 * null unless a subclass overrides it, so listeners get no per-property messages. CanSave and Save
 * are left to subclasses.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Vellalia.eSankey.Calculation.UI.Advanced.Wpf;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations.Operations
{
    public abstract class ProcessOperationViewModel : ViewModelBase, INotifyDataErrorInfo
    {
        private bool m_HasErrors;

        protected ProcessOperationViewModel(IProcessOperationsViewService processOperationsViewService)
        {
            if (processOperationsViewService == null)
            {
                throw new ArgumentNullException(nameof(processOperationsViewService));
            }

            ProcessOperationsViewService = processOperationsViewService;
        }

        public bool HasErrors
        {
            get => m_HasErrors;
            protected set
            {
                // Setting the value it already holds raises no event, so repeated updates with no
                // change stay silent.
                if (m_HasErrors != value)
                {
                    m_HasErrors = value;
                    OnErrorsChanged(nameof(HasErrors));
                }
            }
        }

        protected IProcessOperationsViewService ProcessOperationsViewService { get; }

        public abstract bool CanSave();
        public abstract void Save();

        public virtual event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public virtual IEnumerable GetErrors(string propertyName)
        {
            return null;
        }

        private void OnErrorsChanged([CallerMemberName] string propertyName = null)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
    }
}
