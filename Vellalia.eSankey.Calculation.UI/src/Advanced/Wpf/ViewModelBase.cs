/*
 * Common base for view models that adds nothing to Prism's BindableBase.
 */
using Prism.Mvvm;

namespace Vellalia.eSankey.Calculation.UI.Advanced.Wpf
{
  public class ViewModelBase : BindableBase
  {
  }
}
