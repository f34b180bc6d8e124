// Namespaces that files of this part name in using directives without using anything from them.
// They hold nothing in this build.
namespace Vellalia.Core.Patterns.CQRS.Command { }
namespace Vellalia.eSankey.Solver.Internal { }
namespace Vellalia.eSankey.Calculation.Common { }
namespace Vellalia.eSankey.Calculation.DomainModel.Nodes { }
namespace Vellalia.eSankey.Calculation.UI.Analysis { }
namespace Vellalia.eSankey.Calculation.UI.Help { }
namespace Vellalia.eSankey.Calculation.UI.Processes { }
namespace Vellalia.eSankey.Calculation.UI.ProcessSpecificationDataModel { }
namespace Vellalia.eSankey.Calculation.UI.Solution { }
namespace Vellalia.eSankey.Calculation.UI.Values.Application { }
namespace Vellalia.eSankey.Calculation.UI.Verification { }
namespace Vellalia.eSankey.Calculation.UI.Advanced.Wpf { }
namespace Vellalia.eSankey.Calculation.UI.Advanced.Wpf.Controls { }
