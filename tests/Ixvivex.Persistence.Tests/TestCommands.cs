/*
 * Completes two of the persistence UI's database commands so tests can run them without a user.
 * The new-database command takes its file from a databaseFileName execution argument. The
 * open-database command always answers with the file name given to its constructor. Both accept
 * any file and name every store the persistence service holds as the stores to close first.
 * Services come from the platform, and the command service and dialog factory come from
 * RecordingUserInterface.
 */
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Internal;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.DomainModel;
using Ixvivex.Persistence.UI.Commands;

namespace Ixvivex.Persistence.Tests
{
    /// <summary>
    /// The database commands as a product completes them: the file comes as the databaseFileName
    /// argument (new database) or from the product's own file choice (open database).
    /// </summary>
    internal sealed class NewDatabaseCommand : DatabaseCommandBase
    {
        /// <summary>
        /// Passes the platform's services, in the order the base constructor takes them.
        /// </summary>
        public NewDatabaseCommand(Platform platform, RecordingUserInterface userInterface)
            : base(platform.Resolve<IPersistenceService>(), platform.Resolve<IPreferenceService>(), userInterface.CommandService,
                   userInterface.DialogFactory, platform.Resolve<ILabelDecoratorService>(), platform.Resolve<IObjectBuilderService>(),
                   platform.Resolve<IProgressService>(), platform.Resolve<IProduct>(), platform.Resolve<ILogProvider>())
        {
        }

        /// <summary>
        /// The id also names the progress operation that Execute creates.
        /// </summary>
        protected override string CommandId
        {
            get { return "ixvivex.persistence.tests.newDatabase"; }
        }

        /// <summary>
        /// Runs the base class's CreateNewDatabase with a single-parameter argument set and a new
        /// progress operation. The store details and the created store it gives back are dropped,
        /// and only the execution result is returned.
        /// </summary>
        public IExecutionResult Execute(string fileName)
        {
            StoreDetails storeDetails;
            IDomainModelStore store;
            return CreateNewDatabase(Arguments(fileName), ProgressService.CreateOperationProgress(CommandId), out storeDetails, out store);
        }

        /// <summary>
        /// Any file name passes, so the base class never rejects a test's file.
        /// </summary>
        protected override bool ValidateFile(string fileName)
        {
            return true;
        }

        /// <summary>
        /// Every store currently held by the persistence service is to be closed before the new
        /// database is created.
        /// </summary>
        protected override IEnumerable<IDomainModelStore> GetDatabasesToBeClosedFirst()
        {
            return PersistenceService.Stores.Cast<IDomainModelStore>();
        }

        /// <summary>
        /// The only parameter is databaseFileName; the remaining ExecutionArguments values are
        /// null.
        /// </summary>
        public static IExecutionArguments Arguments(string fileName)
        {
            return new ExecutionArguments("test", null, null, new IParameter[] { new Parameter("databaseFileName", fileName) }, null);
        }
    }

    internal sealed class OpenDatabaseCommand : OpenDatabaseFileCommand
    {
        /// <summary>
        /// The one file this command opens, fixed for the instance's lifetime.
        /// </summary>
        private readonly string m_FileName;

        public OpenDatabaseCommand(Platform platform, RecordingUserInterface userInterface, string fileName)
            : base(platform.Resolve<IPersistenceService>(), platform.Resolve<IPreferenceService>(), userInterface.CommandService,
                   userInterface.DialogFactory, platform.Resolve<ILabelDecoratorService>(), platform.Resolve<IObjectBuilderService>(),
                   platform.Resolve<IProgressService>(), platform.Resolve<IProduct>(), platform.Resolve<ILogProvider>(),
                   platform.Resolve<ICreateNHibernateStoreConfiguration>())
        {
            m_FileName = fileName;
        }

        /// <summary>
        /// The execution arguments are ignored, and the lookup always succeeds with the
        /// constructor's file name.
        /// </summary>
        protected override bool TryGetFileName(IExecutionArguments argument, out string filename)
        {
            filename = m_FileName;
            return true;
        }

        protected override bool ValidateFile(string fileName)
        {
            return true;
        }

        /// <summary>
        /// As with NewDatabaseCommand, each open store is closed before the file is opened.
        /// </summary>
        protected override IEnumerable<IDomainModelStore> GetDatabasesToBeClosedFirst()
        {
            return PersistenceService.Stores.Cast<IDomainModelStore>();
        }
    }
}
