/*
 * Runs the command named by a "command" URI. Handle checks the URI and takes the command id from
 * its path. It turns query pairs into parameters, then asks the command service for the command
 * with that id. It executes that command with a new context under this handler's id, the currently
 * active contexts and the parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.Core.Runtime.Internal
{
	internal sealed class UriCommandSchemaHandler : IUriSchemaHandler
	{
		private const string Id = "Ixvivex.Core.Runtime.Internal.UriCommandSchemaHandler";
		private readonly ICommandService m_CommandService;
		private readonly IContextService m_ContextService;

		public UriCommandSchemaHandler(ICommandService commandService, IContextService contextService)
		{
			m_CommandService = commandService;
			m_ContextService = contextService;
		}

		public IStatus Handle(Uri uri)
		{
			if (uri == null) {
				throw new ArgumentNullException("uri");
			}

			if (uri.Scheme != "command") {
				throw new ArgumentException("Can only handle 'command' URIs.");
			}

			if (string.IsNullOrEmpty(uri.AbsolutePath)) {
				throw new ArgumentException("Cannot extract command id from unassigned or empty Uri absolute path.");
			}

			string commandId = uri.AbsolutePath;

			// Only one leading and one trailing slash are removed, so "/app.open/" gives
			// "app.open" while "//app.open" keeps a slash.
			if (commandId.StartsWith("/")) {
				commandId = commandId.Substring(1);
			}

			if (commandId.EndsWith("/")) {
				commandId = commandId.Substring(0, commandId.Length - 1);
			}

			IContext context = new Context(Id, m_ContextService);
			IContext[] contexts = m_ContextService.ActiveContexts;

			List<IParameter> parameters = new List<IParameter>();

			if (!string.IsNullOrEmpty(uri.Query)) {
				// The regex runs over the whole original string, not only the query part; each
				// match's Key and Value groups become one parameter, in match order.
				MatchCollection paramMatches = UriSchemaParser.m_QueryRegex.Matches(uri.OriginalString);

				foreach (Match match in paramMatches) {
					string key = match.Groups["Key"].Value;
					string val = match.Groups["Value"].Value;
					parameters.Add(new Parameter(key, val));
				}
			}

			ICommand command = m_CommandService.GetCommand(commandId);
			// The handler passes itself as the last execution argument.
			return command.Execute(new CommandExecutionArguments(context, contexts, parameters.ToArray(), this));
		}
	}
}
