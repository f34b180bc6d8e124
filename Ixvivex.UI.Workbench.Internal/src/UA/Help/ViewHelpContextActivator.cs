/*
 * Help context activator that builds help references only from the page service's selected part
 * and ignores the component it is given. It builds no control hierarchy. It returns either an
 * empty initial parameter set or the parameters passed in.
 */
using System.Collections.Generic;
using Ixvivex.UI.WinForms.UA.Help;
using Ixvivex.Core.Utilities.Enumerable;
using Ixvivex.UI.UA.Help;

namespace Ixvivex.UI.Workbench.Internal.UA.Help
{
    internal class ViewHelpContextActivator : WinFormsHelpContextActivator
    {
        #region Private Fields
        private IPageService m_PageService;
        #endregion

        #region Constructors

        public ViewHelpContextActivator(IPageService pageService)
        {
            m_PageService = pageService;
        }
        #endregion

        protected override IEnumerable<Core.Runtime.Parameterization.IParameter> CreateInitialParameter()
        {
            return new EmptyEnumerable<Core.Runtime.Parameterization.IParameter>();
        }

        protected override IEnumerable<Core.Runtime.Parameterization.IParameter> CreateInitialParameter(IEnumerable<Core.Runtime.Parameterization.IParameter> parameters)
        {
            return parameters;
        }

        protected override IList<object> CreateControlHierarchy(object component)
        {
            return new List<object>();
        }

        protected override IEnumerable<HelpReference> GetHelpReferences(IEnumerable<Core.Runtime.Parameterization.IParameter> parameters)
        {
            IWorkbenchPart part = m_PageService.SelectedPart;
            // SelectedPart itself must not be null. A part whose widget is null yields no help
            // references.
            if (part.Widget != null)
            {
                // Example: a widget of type A.B.C gives the single reference id "A_B_C".
                return new[] { new HelpReference { Id = part.Widget.GetType().FullName.Replace('.', '_') } };
            }
            else
            {
                return new EmptyEnumerable<HelpReference>();
            }
        }
    }
}
