using System;
using System.Collections.Generic;
using System.Linq;
using Vellalia.Common.Core.Runtime;

namespace Vellalia.LiveLinks
{
	internal class LiveLinkOperationResult : ILiveLinkOperationResult
	{
		/// <summary>
		/// Defaults to an empty array so IsComposite is false and Composites enumerate as empty for
		/// non-composite results.
		/// </summary>
		private readonly ILiveLinkOperationResult[] m_Composites = new ILiveLinkOperationResult[0];
		/// <summary>
		/// The missing-provider case is reported as a Fatal failure with no link.
		/// </summary>
		public static ILiveLinkOperationResult CreateNoOperationPossibleDueToMissingProvider(string executionImpossibleDueToNoProviderDisplayText)
		{
			return CreateFailure(executionImpossibleDueToNoProviderDisplayText);
		}

		/// <summary>
		/// Counts as success, so nothing is left to update is not reported as an error.
		/// </summary>
		public static ILiveLinkOperationResult NoLiveLinksToUpdateAvailable()
		{
			return new LiveLinkOperationResult
				   {
					   Message = Messages.NoLiveLinksToUpdateAvailable(),
					   Succeeded = true,
					   Category = ExecutionResultCategory.Succeeded
				   };
		}

		public static ILiveLinkOperationResult CreateAborted(ILiveLink link)
		{
			return new LiveLinkOperationResult(link)
				   {
					   Message = Messages.OperationAborted(),
					   Succeeded = false,
					   Category = ExecutionResultCategory.Aborted
				   };
		}

		public static ILiveLinkOperationResult CreateAborted(string details)
		{
			return new LiveLinkOperationResult
				   {
					   Message = Messages.OperationAborted(),
					   Succeeded = false,
					   Category = ExecutionResultCategory.Aborted,
					   Details = details
				   };
		}

		public static ILiveLinkOperationResult CreateFatal(Exception exception)
		{
			return new LiveLinkOperationResult
				   {
					   Message = exception.Message,
					   Succeeded = false,
					   Exception = exception,
					   Category = ExecutionResultCategory.FailedFatally
				   };
		}

		public static ILiveLinkOperationResult CreateFatal(Exception exception, ILiveLink link)
		{
			return new LiveLinkOperationResult(link)
				   {
					   Message = exception.Message,
					   Succeeded = false,
					   Exception = exception,
					   Category = ExecutionResultCategory.FailedFatally
				   };
		}

		public static ILiveLinkOperationResult CreateComposite(List<ILiveLinkOperationResult> composites)
		{
			return new LiveLinkOperationResult(composites);
		}

		/// <summary>
		/// Skipped results count as Succeeded, so a composite made of skipped items still succeeds.
		/// </summary>
		public static ILiveLinkOperationResult CreateSkipped(ILiveLink link, string details)
		{
			return new LiveLinkOperationResult(link)
				   {
					   Message = Messages.OperationSkipped(),
					   Succeeded = true,
					   Category = ExecutionResultCategory.Skipped,
					   Details = details
				   };
		}

		/// <summary>
		/// Plain failures use the Fatal category, the same as exception-based results.
		/// </summary>
		public static ILiveLinkOperationResult CreateFailure(string error)
		{
			return new LiveLinkOperationResult
				   {
					   Message = error,
					   Succeeded = false,
					   Category = ExecutionResultCategory.FailedFatally
				   };
		}

		public static ILiveLinkOperationResult CreateFailure(ILiveLink link, string error)
		{
			return new LiveLinkOperationResult(link)
				   {
					   Message = error,
					   Succeeded = false,
					   Category = ExecutionResultCategory.FailedFatally
				   };
		}

		public static ILiveLinkOperationResult CreateFailure(ILiveLink link, Exception exception)
		{
			return new LiveLinkOperationResult(link)
				   {
					   Message = exception.Message,
					   Succeeded = false,
					   Exception = exception,
					   Category = ExecutionResultCategory.FailedFatally
				   };
		}

		public static ILiveLinkOperationResult CreateSucceeded(ILiveLink link)
		{
			// An empty message marks success; the renderer only reads messages of failed results.
			return new LiveLinkOperationResult(link)
				   {
					   Message = string.Empty,
					   Succeeded = true,
					   Category = ExecutionResultCategory.Succeeded
				   };
		}

		private readonly ILiveLink m_Link;

		private LiveLinkOperationResult(ILiveLink link)
		{
			m_Link = link;
		}

		/// <summary>
		/// Succeeded holds only if every child succeeded; an empty list therefore succeeds.
		/// </summary>
		private LiveLinkOperationResult(List<ILiveLinkOperationResult> composites)
		{
			m_Composites = composites.ToArray();
			Succeeded = composites.All(x => x.Succeeded);
			Message = string.Empty;
			if (Succeeded)
			{
				Category = ExecutionResultCategory.Succeeded;
			}
			else
			{
				// Any aborted child makes the whole composite Aborted, even when others are Fatal.
				if(composites.Any(x=>x.Category == ExecutionResultCategory.Aborted))
				{
					Category = ExecutionResultCategory.Aborted;
				}
				else
				{
					// Category is still the default here, so a failed composite with no aborted
					// child always becomes Fatal.
					if (Category == ExecutionResultCategory.Undefined)
					{
						Category = ExecutionResultCategory.FailedFatally;
					}
				}
			}
		}

		private LiveLinkOperationResult()
		{}

		public ExecutionResultCategory Category { get; private set; }

		public bool Succeeded { get; private set; }

		public string Message { get; private set; }

		public string Details { get; private set; }

		public bool IsComposite
		{
			get { return m_Composites.Length > 0; }
		}

		IEnumerable<ILiveLinkOperationResult> ILiveLinkOperationResult.Composites
		{
			get { return m_Composites; }
		}

		public IExecutionResult[] Composites
		{
			get
			{
				// Copies into a new array on each call, so callers cannot change the internal
				// children.
				return m_Composites.Select(x => x).ToArray();
			}
		}

		public Exception Exception { get; private set; }

		public ILiveLink Link
		{
			get { return m_Link; }
		}
	}
}
