using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.DomainModel;
using Ixvivex.Persistence;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.UA.CheatSheet;

namespace Ixvivex.UI.Internal.UA.CheatSheet.Commands
{
  /// <summary>
  /// Opens a project database file, the one File > Open... hands over as "fileName" or else the one
  /// chosen in the open dialog, after closing the open databases.
  /// </summary>
  internal sealed class OpenProjectDatabaseFileCommand : PersistingOpenDatabaseFileCommand
  {
    public OpenProjectDatabaseFileCommand(IPersistenceService persistenceService, IPreferenceService preferenceService, ICommandService commandService, IDialogFactory dialogFactory, ILabelDecoratorService labelDecoratorService, IObjectBuilderService objectBuilderService, IProgressService progressService, IProduct product, ILogProvider logProvider, IRecentFilesService recentFilesService, ICreateNHibernateStoreConfiguration createNHibernateStoreConfiguration)
      : base(persistenceService, preferenceService, commandService, dialogFactory, labelDecoratorService, objectBuilderService, progressService, product, logProvider, recentFilesService, createNHibernateStoreConfiguration)
    {
    }

    protected override bool TryGetFileName(IExecutionArguments argument, out string qualifiedFilename)
    {
      return Parameter.TryFindValueForParameter(argument.Parameters, "fileName", out qualifiedFilename) || base.TryGetFileName(argument, out qualifiedFilename);
    }

    protected override bool ValidateFile(string fileName)
    {
      return true;
    }

    protected override IEnumerable<IDomainModelStore> GetDatabasesToBeClosedFirst()
    {
      // A copy, since closing a store takes it out of the service's list.
      return PersistenceService.Stores.ToList();
    }
  }
}
