/*
 * Opens an http or https address given in the url parameter and adds every other execution
 * parameter to it as an id=value query argument. It then starts a process with the resulting
 * string. Any other scheme is rejected with a failure before anything is started.
 */
using System;
using System.Diagnostics;
using System.Text;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.Workbench.Internal.Resources;

namespace Ixvivex.UI.Workbench.Internal.Commands
{
   /// <summary>
   /// A command that opens the given url, appending all further parameters as query arguments.
   /// </summary>
   [ExecutableDescription(typeof(Messages), "OpenUrlCommandDescription")]
   internal class OpenUrlFromHtmlCommand : IExecutable
   {

      #region IExecutable Members

      public IExecutionResult Execute (IExecutionArguments arguments)
      {
         String url = arguments.GetParameter("url").AsString;
         if (!IsWebUrl(url))
         {
            return ExecutionResult.CreateFailure("Only http and https addresses can be opened.");
         }
         StringBuilder builder = new StringBuilder(url);
         // The first added argument uses ? unless the url already contains one, and each later
         // argument uses &. For a url without ? and parameters a=1 and b=2, the result is
         // url?a=1&b=2.
         String separator = builder.ToString().IndexOf('?') >= 0 ? "&" : "?";
         foreach (IParameter parameter in arguments.Parameters)
         {
            // Already scanned
            if(parameter.Id == "url") { continue; }
            builder.AppendFormat("{0}{1}={2}", separator, parameter.Id, parameter.AsString);
            separator = "&";
         }

         Process process = new Process();
         process.StartInfo.FileName = builder.ToString();
         process.Start();
         return ExecutionResult.CreateSuccess();
      }

      #endregion

      private static Boolean IsWebUrl (String url)
      {
         Uri uri;
         return Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
      }
   }
}
