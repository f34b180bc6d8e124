/*
 * Implements a custom URI scheme parser for the .NET Uri class, splitting a URI string into
 * scheme, user, password, host, port, path and query with two regular expressions. Both
 * InitializeAndValidate and GetComponents re-run ParseUriString on the URI's original string under
 * one lock, because the parsed parts are kept in shared instance fields. Validation fails when the
 * scheme or path is missing; it then sets parsingError, logs a warning and reports the failure to
 * the status service. GetComponents builds the composite components, such as the absolute URI, by
 * calling itself for the simpler parts.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Ixvivex.Core.Runtime.Internal.Resources;

namespace Ixvivex.Core.Runtime.Internal
{
	internal sealed class UriSchemaParser : GenericUriParser
	{
		private readonly IStatusService m_StatusService;
		private static readonly Regex m_SchemeUserPassHostPortPathRegex = new Regex(@"(?<Scheme>^\w+)://(?:(?<User>[\w.]+)(?:[:](?=[\w.]+@)|[@]))?(?:(?<Passw>[\w.]+)@)?(?:(?<Host>[\w\._]+)(?=:\d|/\w))?(?::(?<Port>[\d]+)(?=/|$))?(?:(?:/)?(?<Path>[\w./]+)(?=\?|$))");
		/// <summary>
		/// Keys must follow '?' or ';'. UriCommandSchemaHandler reuses this regex to build command
		/// parameters, so changes affect both.
		/// </summary>
		public static readonly Regex m_QueryRegex = new Regex(@"(?:(?<=\?)|(?<=;))(?<Key>[\w.]+)=(?<Value>[_/%-:\\\.\w]+)");
		/// <summary>
		/// One lock covers every parse and every read, because each parse overwrites all of the
		/// part fields below.
		/// </summary>
		private readonly object m_SyncRoot = new object();
		/// <summary>
		/// Set only by OnRegister, so it stays null until the scheme is registered.
		/// </summary>
		private string m_DefaultPort;
		private string m_Scheme;
		private string m_Username;
		private string m_Passw;
		private string m_Host;
		private string m_Port;
		private string m_Path;
		private string m_Query;
		private ILog m_Log;

		public UriSchemaParser(GenericUriParserOptions options, IStatusService statusService, ILog log)
			: base(options)
		{
			m_StatusService = statusService;
			m_Log = log;
		}

		protected override void InitializeAndValidate(Uri uri, out UriFormatException parsingError)
		{
			// Parsed parts live in instance fields guarded by m_SyncRoot. GetComponents parses
			// its uri argument again before reading them.
			string message = string.Empty;
			lock (m_SyncRoot) {
				// Parsing happens before the checks, so the fields reflect this URI whichever
				// message, if any, is chosen.
				ParseUriString(uri.OriginalString);

				if (string.IsNullOrEmpty(uri.OriginalString)) {
					message = string.Format(Messages.UriStringIsNull);
				}
				else if (string.IsNullOrEmpty(m_Scheme)) {
					message = string.Format(Messages.UriSchemePartErrorFMT, uri.OriginalString);
				}
				else if (string.IsNullOrEmpty(m_Path)) {
					message = string.Format(Messages.UriPathPartErrorFMT, uri.OriginalString);
				}
			}

			if (!string.IsNullOrEmpty(message)) {
				UriFormatException formatException = new UriFormatException(message);
				parsingError = formatException;

				if(Log.IsWarnEnabled) {
					Log.Warn(message);
				}

				// Besides setting parsingError, the failure is reported to the status service.
				m_StatusService.HandleStatus(Status.CreateOperationFailed(Messages.UriIsInvalid, formatException));
				return;
			}

			parsingError = null;
		}

		protected override void OnRegister(string schemeName, int defaultPort)
		{
			// Stored as text, so registering with a default port of -1 makes Port return "-1" for
			// URIs that give no port.
			m_DefaultPort = defaultPort.ToString();
		}

		protected override string GetComponents(Uri uri, UriComponents components, UriFormat format)
		{
			// Recursive calls below take this lock again on the same thread, which Monitor allows,
			// and each call reparses the same string.
			lock (m_SyncRoot) {
				ParseUriString(uri.OriginalString);
				switch (components) {
					case UriComponents.Scheme:
						return m_Scheme;
					case UriComponents.UserInfo:
						// A password without a user name gives empty user info.
						if (!(string.IsNullOrEmpty(m_Passw) || string.IsNullOrEmpty(m_Username))) {
							return m_Username + ":" + m_Passw + "@";
						}

						if (!string.IsNullOrEmpty(m_Username) && string.IsNullOrEmpty(m_Passw)) {
							return m_Username + "@";
						}

						return string.Empty;
					case UriComponents.HostAndPort:
						// Only exact flag combinations match the cases, so HostAndPort is
						// rewritten as the Host|Port case below.
						return GetComponents(uri, UriComponents.Host | UriComponents.Port, format);
					case UriComponents.Host | UriComponents.Port:
						return GetComponents(uri, UriComponents.Host, format) + ":" + GetComponents(uri, UriComponents.Port, format);
					case UriComponents.Host:
						return m_Host;
					case UriComponents.Port:
						// Without an explicit port, the default stored by OnRegister is used.
						return string.IsNullOrEmpty(m_Port) ? m_DefaultPort : m_Port;
					case UriComponents.Path:
						return m_Path;
					case UriComponents.Path | UriComponents.KeepDelimiter:
						string path = GetComponents(uri, UriComponents.Path, format);
						return !string.IsNullOrEmpty(path) ? "/" + path : string.Empty;
					case UriComponents.Query:
						return m_Query;
					case UriComponents.Query | UriComponents.KeepDelimiter:
						string query = GetComponents(uri, UriComponents.Query, format);
						return !string.IsNullOrEmpty(query) ? "?" + query : string.Empty;
					case UriComponents.StrongPort:
						return GetComponents(uri, UriComponents.Port, format);
					case UriComponents.StrongAuthority:
						return GetComponents(uri, UriComponents.UserInfo, format) + ":" + GetComponents(uri, UriComponents.StrongPort, format);
					case UriComponents.PathAndQuery:
						return GetComponents(uri, UriComponents.Path | UriComponents.KeepDelimiter, format) + GetComponents(uri, UriComponents.Query | UriComponents.KeepDelimiter, format);
					case UriComponents.Fragment:
						return string.Empty;
					case UriComponents.SerializationInfoString:
						return GetComponents(uri, UriComponents.Scheme, format) + Uri.SchemeDelimiter + GetComponents(uri, UriComponents.UserInfo, format) +
								GetComponents(uri, UriComponents.HostAndPort, format) + GetComponents(uri, UriComponents.PathAndQuery, format);
					case UriComponents.AbsoluteUri:
						return GetComponents(uri, UriComponents.SerializationInfoString, format);
				}

				// Any other combination, for example Scheme|Host, falls through and returns an
				// empty string.
				return string.Empty;
			}
		}

		private void ParseUriString(string uriString)
		{
			// We can't parse out a valid command id if there's a trailing slash
			uriString = uriString.EndsWith("/") ? uriString.TrimEnd('/') : uriString;

			Match matchScheme = m_SchemeUserPassHostPortPathRegex.Match(uriString);
			m_Scheme = !string.IsNullOrEmpty(matchScheme.Groups["Scheme"].Value) ? matchScheme.Groups["Scheme"].Value : string.Empty;
			m_Username = !string.IsNullOrEmpty(matchScheme.Groups["User"].Value) ? matchScheme.Groups["User"].Value : string.Empty;
			m_Passw = !string.IsNullOrEmpty(matchScheme.Groups["Passw"].Value) ? matchScheme.Groups["Passw"].Value : string.Empty;
			m_Host = !string.IsNullOrEmpty(matchScheme.Groups["Host"].Value) ? matchScheme.Groups["Host"].Value : string.Empty;
			m_Port = !string.IsNullOrEmpty(matchScheme.Groups["Port"].Value) ? matchScheme.Groups["Port"].Value : string.Empty;
			m_Path = !string.IsNullOrEmpty(matchScheme.Groups["Path"].Value) ? matchScheme.Groups["Path"].Value : string.Empty;

			// We can't parse out a valid command id if there's a trailing slash
			m_Path = m_Path.EndsWith("/") ? m_Path.TrimEnd('/') : m_Path;

			// The query pattern scans the whole string, so a key=value pair preceded by ';' counts
			// even when it comes before any '?'.
			MatchCollection paramMatches = m_QueryRegex.Matches(uriString);
			string query = string.Empty;
			m_Query = string.Empty;

			foreach (Match match in paramMatches) {
				if (!string.IsNullOrEmpty(match.Value)) {
					query = query + (match.Value) + ";";
				}

				// Matches are joined with ';' and the last separator dropped, e.g. "?a=1;b=2"
				// gives "a=1;b=2".
				m_Query = query.Remove(query.Length - 1);
			}
		}

		/// <summary>
		/// Warnings in InitializeAndValidate go through this property to the log passed to the
		/// constructor.
		/// </summary>
		private ILog Log {
			get { return m_Log; }
		}
	}
}
