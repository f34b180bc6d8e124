/*
 * Carries the configuration to save. Save reads its Id to choose the extension that builds and
 * converts it.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations
{
    public class SaveProcessOperation
    {
        public ProcessOperationConfiguration Configuration { get; set; }

        public SaveProcessOperation(ProcessOperationConfiguration configuration)
        {
            Configuration = configuration;
        }
    }
}
