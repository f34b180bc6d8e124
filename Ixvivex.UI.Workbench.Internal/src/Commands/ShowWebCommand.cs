/*
 * Starts a process for the http or https address in the url parameter and reports success. Any
 * other value fails before a process is started. Unlike the parameter-appending URL command, this
 * one uses the address exactly as given.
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
   /// A command that opens the given url.
   /// </summary>
   [ExecutableDescription(typeof(Messages), "OpenUrlCommandDescription")]
   internal class ShowWebCommand : IExecutable
   {

      #region IExecutable Members

      public IExecutionResult Execute (IExecutionArguments arguments)
      {
         String url = arguments.GetParameter("url").AsString;
         if (!IsWebUrl(url))
         {
            return ExecutionResult.CreateFailure("Only http and https addresses can be opened.");
         }
         // The builder adds nothing, so the process file name equals the url parameter.
         StringBuilder builder = new StringBuilder(url);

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
