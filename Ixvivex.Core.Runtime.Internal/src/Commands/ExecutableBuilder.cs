/*
 * Delegate signature that turns a full type name into an executable.
 */
namespace Ixvivex.Core.Runtime.Internal.Commands
{


	public delegate IExecutionResult ExecutableBuilder(string fullTypeName, out IExecutable executable);
}
