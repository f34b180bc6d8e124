using System;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Contexts;

namespace Ixvivex.Core.Runtime.Internal
{
    /// <summary>
    /// Hands a URI to the handler of its schema. "command" is the one schema with a handler
    /// (<see cref="UriCommandSchemaHandler"/>); a URI of any other schema fails.
    /// </summary>
    [Service(typeof(IUriService), typeof(UriService), "ixvivex.core.runtime.uriService", "ixvivex.core.runtime.internal", Name = OriginalName)]
    internal sealed class UriService : Service, IUriService
    {
        private const string OriginalName = "URI Service";
        private readonly IUriSchemaHandler m_CommandSchemaHandler;

        public UriService(ICommandService commandService, IContextService contextService, IStatusService statusService, ILogProvider logProvider)
        {
            m_CommandSchemaHandler = new UriCommandSchemaHandler(commandService, contextService);
            // Only this parser keeps the command id of "command://id?key=value" in the path, as
            // written; the process knows one parser a schema.
            if (!UriParser.IsKnownScheme("command"))
            {
                UriParser.Register(new UriSchemaParser(GenericUriParserOptions.Default, statusService, logProvider.GetLogger(typeof(UriSchemaParser))), "command", -1);
            }
        }

        public IStatus Handle(Uri uri)
        {
            if (uri.Scheme != "command")
            {
                return Status.CreateOperationFailed(string.Format("There is no handler for the schema of '{0}'.", uri));
            }

            return m_CommandSchemaHandler.Handle(uri);
        }
    }
}
