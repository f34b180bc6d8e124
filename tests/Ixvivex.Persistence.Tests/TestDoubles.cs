using System.Collections.Generic;
using Castle.DynamicProxy;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.UI.Dialogs;

namespace Ixvivex.Persistence.Tests
{
    /// <summary>
    /// Store validator of the test bundle: remembers the files of the stores it validated.
    /// </summary>
    public class RecordingValidator : IStoreValidator
    {
        public static readonly List<string> ValidatedFiles = new List<string>();

        public bool Validate(INHibernateStore store, out string message)
        {
            ValidatedFiles.Add(store.FileName);
            message = null;
            return true;
        }

        public int OrderIndex
        {
            get { return 1; }
        }
    }

    /// <summary>
    /// Stands in for the workbench's command service and dialog factory, which these tests do not
    /// start: every dialog is a proxy that records the message it is given and answers OK.
    /// </summary>
    internal sealed class RecordingUserInterface : IInterceptor
    {
        public readonly List<string> Messages = new List<string>();

        /// <summary>The file name a file dialog answers with.</summary>
        public string FileName;

        public IDialogFactory DialogFactory
        {
            get { return new ProxyGenerator().CreateInterfaceProxyWithoutTarget<IDialogFactory>(this); }
        }

        public ICommandService CommandService
        {
            get { return new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ICommandService>(this); }
        }

        public void Intercept(IInvocation invocation)
        {
            string name = invocation.Method.Name;
            if (name == "CreateDialog")
            {
                invocation.ReturnValue = new ProxyGenerator().CreateInterfaceProxyWithoutTarget(invocation.Method.ReturnType, this);
            }
            else if (name == "set_MessageText")
            {
                Messages.Add((string)invocation.Arguments[0]);
            }
            else if (name == "get_FileName")
            {
                invocation.ReturnValue = FileName;
            }
            else if (name == "ShowModal")
            {
                invocation.ReturnValue = DecisionRequestResult.Ok;
            }
            else if (invocation.Method.ReturnType.IsValueType && invocation.Method.ReturnType != typeof(void))
            {
                invocation.ReturnValue = System.Activator.CreateInstance(invocation.Method.ReturnType);
            }
        }
    }
}
