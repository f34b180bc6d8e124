/*
 * Turns the calculation errors of one process into a single message for the user, or an empty
 * string when no known combination is present. Evaluate folds the errors into flags and collected
 * message lists, matched by error GUID. Filter then checks those flags in a fixed priority order,
 * split by whether the ProcessNotSuccessfullyCalculated error is present. The node type decides
 * whether the manual-flow combination is reported with the generic missing-or-inconsistent-flow
 * text. The caller's failed-to-calculate-all-flows flag chooses between two texts for mismatched
 * units.
 */
using System.Collections.Generic;
using System.Text;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.Engine;
using Vellalia.eSankey.Calculation.Engine.Engine;
using CalculationErrors = Vellalia.eSankey.Calculation.Engine.CalculationErrors;

namespace Vellalia.eSankey.Calculation.UI.Calculation
{
	[IoC]
	public class ProcessOperationErrorMessageFilter : IProcessOperationErrorMessageFilter
	{
		/// <summary>
		/// Filled by Evaluate with one flag per recognised error GUID, where several GUIDs can
		/// share a flag, plus the messages of errors that are shown word for word. A flag only ever
		/// changes from false to true, so repeated errors change nothing except the message lists.
		/// </summary>
		private class ErrorMessagesContained
		{
			public bool NoFlowsFoundForArrow { get; set; }

			public bool OnlyOneGenericEntryCanContainAssociatedFlows { get; set; }

			public bool OnlyOneGenericEntryAllowedOnThisSide { get; set; }

			public bool CannotMatchSpecificationAndFlows { get; set; }

			public bool InconsistentResultsCheckFunctions { get; set; }

			public bool NotAllSectionsCalculatedSuccessfully { get; set; }

			public bool SectionFinishedWithErrors { get; set; }

			public bool CannotCreateNewFlowForEntry { get; set; }

			public bool CannotCreateNewFlowForEntryWrongSide { get; set; }
			
			/// <summary>
			/// Holds only the message of the last wrong-side error seen, because each match
			/// overwrites it; it stays null when there was none.
			/// </summary>
			public string CannotCreateNewFlowForEntryWrongSideErrorMessage { get; set; }

			public bool EntriesWithDifferentUnitsAssigned { get; set; }

			public bool UnknownUnitDetected { get; set; }

			public bool ProcessNotSuccessfullyCalculated { get; set; }

			public bool ExistingFlowNotSpecifiedInSpecification { get; set; }

			public bool FlowNotFoundInSpecification { get; set; }

			public bool InputOutputItemSpecificationInvalid { get; set; }

			public bool NoValidEquationsSpecified { get; set; }

			public bool SectionSolverWarning { get; set; }

			public bool InvalidEntryOrNode { get; set; }

			/// <summary>
			/// Messages are appended in error order, one per matching error and including
			/// duplicates, and are shown below the base text.
			/// </summary>
			public IList<string> CannotCreateNewFlowForEntryMessages { get; } = new List<string>();

			public IList<string> NoFlowsFoundForArrowMessages { get; } = new List<string>();
		}

		/// <summary>
		/// The checks run in a fixed order and the first match wins, so reordering the if blocks
		/// changes which message is shown when several errors occur together. For example, with no
		/// fatal error, NoFlowsFoundForArrow together with CannotMatchSpecificationAndFlows returns
		/// the arrow message even when CannotCreateNewFlowForEntry is also present. An empty error
		/// sequence leaves every flag false and returns string.Empty.
		/// </summary>
		public string Filter(bool failedToCalculateAllFlowsEventOccured, NodeType nodeType, IEnumerable<ICalculationError> errors)
		{
			var errorMessagesContained = Evaluate(errors);

			//First handle the fatal exceptions, then non fatals
			if (!errorMessagesContained.ProcessNotSuccessfullyCalculated)
			{//non-fatal errors

				// Both errors are required; NoFlowsFoundForArrow on its own falls through to the
				// later checks.
				if (errorMessagesContained.NoFlowsFoundForArrow && errorMessagesContained.CannotMatchSpecificationAndFlows)
				{
					return CreateNoFlowsFoundForArrowMessage(errorMessagesContained);
				}

				// This solver trio is checked before the manual-flow test, which uses a different
				// trio that includes InconsistentResults. When all four solver errors are present,
				// this branch wins.
				if (errorMessagesContained.NotAllSectionsCalculatedSuccessfully &&
				    errorMessagesContained.SectionFinishedWithErrors && errorMessagesContained.SectionSolverWarning)
				{//Commonly, hardly ever a root cause occurs
					return CreateFlowMissingOrInconsistentMessage(errorMessagesContained);
				}

				if (ContainsManualFlowAddedErrorMessage(errorMessagesContained))
				{
					// Connections and places get the generic missing-or-inconsistent text followed
					// by any CannotCreateNewFlowForEntry messages; every other node type gets the
					// manual-flow text.
					if (nodeType == NodeType.Connection ||
					    nodeType == NodeType.Place)
					{
						return CreateFlowMissingOrInconsistentMessage(errorMessagesContained);
					}

					// Environment.NewLine is the only format argument, so any {0} in the resource
					// text becomes a line break.
					return string.Format(Properties.Resources.ManualFlowAddedErrorMessage, System.Environment.NewLine);
				}

				// Non-fatal errors that match none of the combinations above, including unit and
				// specification errors, produce no message.
				return string.Empty;
			}
			else
			{//fatal
				// When the fatal error is present, the manual-flow combination still takes
				// precedence over unit, specification and invalid-entry errors.
				if (ContainsManualFlowAddedErrorMessage(errorMessagesContained))
				{
					if (nodeType == NodeType.Connection ||
					    nodeType == NodeType.Place)
					{
						return CreateFlowMissingOrInconsistentMessage(errorMessagesContained);
					}

					return string.Format(Properties.Resources.ManualFlowAddedErrorMessage, System.Environment.NewLine);
				}

				// Different-unit errors come before unknown-unit errors when both are present, and
				// the caller's flag chooses between the formatted invalid-units text and the
				// generic text.
				if (ContainsDifferentUnitsErrorMessage(errorMessagesContained))
				{
					if (failedToCalculateAllFlowsEventOccured)
					{
						return string.Format(Properties.Resources.InvalidEntryUnitsErrorMessage, System.Environment.NewLine);
					}

					return Properties.Resources.DifferentUnitTypeGenericText;
				}

				if (ContainsUnknownUnitErrorMessage(errorMessagesContained))
				{
					// The title and message resources are joined by a newline into one string.
					return Properties.Resources.UnsupportedUnitUserNotificationTitle + System.Environment.NewLine +
					       Properties.Resources.UnsupportedUnitUserNotificationMessage;
				}

				if (ContainsSpecificationItemInvalidMessage(errorMessagesContained))
				{
					return Properties.Resources.SpecificationNoLongerValid;
				}

				if (ContainsInvalidEntryOrNode(errorMessagesContained))
				{
					return string.Format(Properties.Resources.InvalidEntryFormat, System.Environment.NewLine);
				}

				// Because it is checked last, the wrong-side message appears only when no other
				// fatal combination matched.
				if (errorMessagesContained.CannotCreateNewFlowForEntryWrongSide)
				{
					return errorMessagesContained.CannotCreateNewFlowForEntryWrongSideErrorMessage;
				}

				// The fatal error alone, with none of the combinations above, also yields an empty
				// string.
				return string.Empty;
			}
		}

		private bool ContainsInvalidEntryOrNode(ErrorMessagesContained errorMessagesContained)
		{
			return errorMessagesContained.InvalidEntryOrNode;
		}

		/// <summary>
		/// Returns the base resource text. If any CannotCreateNewFlowForEntry messages were
		/// collected, a line break follows and then each message on its own line. For example, two
		/// messages give the base text, an empty line end, then message one and message two, each
		/// ending in a newline.
		/// </summary>
		private static string CreateFlowMissingOrInconsistentMessage(ErrorMessagesContained errorMessagesContained)
		{
			var baseMessage = string.Format(Properties.Resources.FlowMissingOrInconsistent, System.Environment.NewLine);
			if (errorMessagesContained.CannotCreateNewFlowForEntryMessages.Count == 0)
			{
				return baseMessage;
			}

			var builder = new StringBuilder(baseMessage);
			builder.AppendLine();
			foreach (var cannotCreateNewFlowForEntryMessage in errorMessagesContained.CannotCreateNewFlowForEntryMessages)
			{
				builder.AppendLine(cannotCreateNewFlowForEntryMessage);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Uses the same layout as CreateFlowMissingOrInconsistentMessage, filled from the messages
		/// of the no-incoming-flows and no-outgoing-flows arrow errors.
		/// </summary>
		private static string CreateNoFlowsFoundForArrowMessage(ErrorMessagesContained errorMessagesContained)
		{
			var baseMessage = string.Format(Properties.Resources.MissingFlowsForSpecificationErrorMessage, System.Environment.NewLine);
			if (errorMessagesContained.NoFlowsFoundForArrowMessages.Count == 0)
			{
				return baseMessage;
			}

			var builder = new StringBuilder(baseMessage);
			builder.AppendLine();
			foreach (var noFlowsFoundForArrow in errorMessagesContained.NoFlowsFoundForArrowMessages)
			{
				builder.AppendLine(noFlowsFoundForArrow);
			}

			return builder.ToString();
		}

		/// <summary>
		/// Each error is tested against every GUID with independent ifs, so a single pass sets all
		/// the flags that apply whatever the error order. Input and output variants of an error map
		/// onto one flag. Unrecognised GUIDs are ignored, and a null sequence throws when it is
		/// enumerated.
		/// </summary>
		private ErrorMessagesContained Evaluate(IEnumerable<ICalculationError> errors)
		{
			var errorMessagesContained = new ErrorMessagesContained();

			foreach (var error in errors)
			{
				if (error.GUID.Equals(CalculationErrors.NoIncomingFlowsFoundForArrow.Guid) ||
					error.GUID.Equals(CalculationErrors.NoOutgoingFlowsFoundForArrow.Guid))
				{
					errorMessagesContained.NoFlowsFoundForArrow = true;
					errorMessagesContained.NoFlowsFoundForArrowMessages.Add(error.Message);
				}
				if (error.GUID.Equals(CalculationErrors.OnlyOneInputGenericEntryCanContainAssociatedFlows.Guid))
				{
					errorMessagesContained.OnlyOneGenericEntryCanContainAssociatedFlows = true;
				}
				if (error.GUID.Equals(CalculationErrors.OnlyOneOutputGenericEntryCanContainAssociatedFlows.Guid))
				{
					errorMessagesContained.OnlyOneGenericEntryCanContainAssociatedFlows = true;
				}
				if (error.GUID.Equals(CalculationErrors.OnlyOneGenericEntryAllowedOnThisSide.Guid))
				{
					errorMessagesContained.OnlyOneGenericEntryAllowedOnThisSide = true;
				}
				if (error.GUID.Equals(CalculationErrors.CannotMatchSpecificationAndFlows.Guid))
				{
					errorMessagesContained.CannotMatchSpecificationAndFlows = true;
				}
				// These GUIDs come from the solver's own error constants, not from the aliased
				// engine CalculationErrors.
				if (error.GUID.Equals(Solver.API.CalculationErrors.InconsistentResults.Guid))
				{
					errorMessagesContained.InconsistentResultsCheckFunctions = true;
				}
				if (error.GUID.Equals(Solver.API.CalculationErrors.NotAllSectionsCalculatedSuccessfully.Guid))
				{
					errorMessagesContained.NotAllSectionsCalculatedSuccessfully = true;
				}
				if (error.GUID.Equals(Solver.API.CalculationErrors.SectionFinishedWithErrors.Guid))
				{
					errorMessagesContained.SectionFinishedWithErrors = true;
				}
				if (error.GUID.Equals(CalculationErrors.CannotCreateNewFlowForEntry.Guid))
				{
					errorMessagesContained.CannotCreateNewFlowForEntry = true;
					errorMessagesContained.CannotCreateNewFlowForEntryMessages.Add(error.Message);
				}
				if (error.GUID.Equals(CalculationErrors.UnknownFlowUnitDetected.Guid))
				{
					errorMessagesContained.UnknownUnitDetected = true;
				}
				if (error.GUID.Equals(CalculationErrors.UnknownGenericUnitDetected.Guid))
				{
					errorMessagesContained.UnknownUnitDetected = true;
				}
				if (error.GUID.Equals(CalculationErrors.EntriesWithDifferentUnitsAssigned.Guid))
				{
					errorMessagesContained.EntriesWithDifferentUnitsAssigned = true;
				}
				if (error.GUID.Equals(CalculationErrors.ProcessNotSuccessfullyCalculated.Guid))
				{
					errorMessagesContained.ProcessNotSuccessfullyCalculated = true;
				}
				if (error.GUID.Equals(CalculationErrors.ExistingFlowNotSpecifiedInSpecification.Guid))
				{
					errorMessagesContained.ExistingFlowNotSpecifiedInSpecification = true;
				}
				if (error.GUID.Equals(CalculationErrors.InputFlowNotFoundInSpecification.Guid) ||
					error.GUID.Equals(CalculationErrors.OutputFlowNotFoundInSpecification.Guid))
				{
					errorMessagesContained.FlowNotFoundInSpecification = true;
				}
				if (error.GUID.Equals(CalculationErrors.InputOutputItemSpecificationInvalid.Guid))
				{
					errorMessagesContained.InputOutputItemSpecificationInvalid = true;
				}
				if (error.GUID.Equals(Solver.API.CalculationErrors.NoValidEquationsSpecified.Guid))
				{
					errorMessagesContained.NoValidEquationsSpecified = true;
				}
				if (error.GUID.Equals(Solver.API.CalculationErrors.SectionSolverWarning.Guid))
				{
					errorMessagesContained.SectionSolverWarning = true;
				}
				if (error.GUID.Equals(CalculationErrors.InvalidEntryOrNode.Guid))
				{
					errorMessagesContained.InvalidEntryOrNode = true;
				}
				// The input-side and output-side variants share one flag, and each later error
				// replaces the stored message.
				if (error.GUID.Equals(CalculationErrors.CannotCreateNewFlowForEntryInputSide.Guid) ||
				    error.GUID.Equals(CalculationErrors.CannotCreateNewFlowForEntryOutputSide.Guid))
				{
					errorMessagesContained.CannotCreateNewFlowForEntryWrongSide = true;
					errorMessagesContained.CannotCreateNewFlowForEntryWrongSideErrorMessage = error.Message;
				}
			}

			return errorMessagesContained;
		}

		private bool ContainsUnknownUnitErrorMessage(ErrorMessagesContained errorMessagesContained)
		{
			return errorMessagesContained.UnknownUnitDetected;
		}

		private bool ContainsDifferentUnitsErrorMessage(ErrorMessagesContained errorMessagesContained)
		{
			return errorMessagesContained.EntriesWithDifferentUnitsAssigned;
		}

		/// <summary>
		/// True when any of four pairs or triples of errors occur together, or when
		/// CannotCreateNewFlowForEntry is present on its own. For example,
		/// ExistingFlowNotSpecifiedInSpecification without FlowNotFoundInSpecification does not
		/// count.
		/// </summary>
		private bool ContainsManualFlowAddedErrorMessage(ErrorMessagesContained errorMessagesContained)
		{
			if (errorMessagesContained.ExistingFlowNotSpecifiedInSpecification && errorMessagesContained.FlowNotFoundInSpecification)
			{
				return true;
			}

			if (errorMessagesContained.OnlyOneGenericEntryCanContainAssociatedFlows && errorMessagesContained.CannotMatchSpecificationAndFlows)
			{
				return true;
			}

			if (errorMessagesContained.OnlyOneGenericEntryAllowedOnThisSide && errorMessagesContained.CannotMatchSpecificationAndFlows)
			{
				return true;
			}

			if (errorMessagesContained.InconsistentResultsCheckFunctions &&
			    errorMessagesContained.NotAllSectionsCalculatedSuccessfully &&
			    errorMessagesContained.SectionFinishedWithErrors)
			{
				return true;
			}

			return errorMessagesContained.CannotCreateNewFlowForEntry;
		}

		private bool ContainsSpecificationItemInvalidMessage(ErrorMessagesContained errorMessagesContained)
		{
			return errorMessagesContained.InputOutputItemSpecificationInvalid;
		}
	}
}
