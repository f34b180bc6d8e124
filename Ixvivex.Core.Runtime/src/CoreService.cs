/*
 * Gives runtime services a constructor that sets their log and status message providers together.
 */
namespace Ixvivex.Core.Runtime {

    public abstract class CoreService : Service {

        protected CoreService( ILogProvider logProvider, IStatusMessageProvider statusMessageProvider ) {
            LogProvider = logProvider;
            StatusMessageProvider = statusMessageProvider;
        }
    }
}
