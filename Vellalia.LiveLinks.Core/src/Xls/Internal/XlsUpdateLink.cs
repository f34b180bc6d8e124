/*
 * Refreshes one managed live link from its spreadsheet source in a single pass. Update fills an
 * XlsChange through DetectChanges: it fixes the filename when needed, opens the book, resolves a
 * named reference to a sheet and cell, and opens the sheet. UpdateValue then reads the cell. A
 * step that fails records the new state and returns a failure result at once. Update then writes
 * the recorded state back to the link, and writes the source and value only when the read
 * succeeded.
 */
using System;
using Vellalia.LiveLinks.Advanced;

namespace Vellalia.LiveLinks.Xls.Internal
{
    internal class XlsUpdateLink
    {
        private readonly IManagedLiveLink m_Link;
        /// <summary>
        /// Callback that may supply a corrected source, for example when the file has moved.
        /// </summary>
        private readonly TryFixFilename m_FixFilenameIfRequired;
        private readonly IXlsApp m_App;

        public XlsUpdateLink(IXlsApp app, IManagedLiveLink link, TryFixFilename fixFilenameIfRequired)
        {
            m_Link = link;
            m_FixFilenameIfRequired = fixFilenameIfRequired;
            m_App = app;
        }


        public ILiveLinkOperationResult Update()
        {
            var change = new XlsChange((XlsSource) m_Link.Source);
            var result = DetectChanges(change);
            if (change.StateChanged)
            {
                // A link already in InvalidValue keeps that state unless the read succeeded or the
                // cell now holds a different value, so repeated reads of the same error text do not flip it.
                if (result.Succeeded || m_Link.State != LiveLinkState.InvalidValue || StateIsInvalidButWillBeUpdatedByValueChanged(change, m_Link))
                    m_Link.State = change.ChangedState;
            }

            // On failure the link's source and value stay as they were, even if a corrected
            // filename or resolved cell was found before the failing step.
            if (result.Succeeded)
            {
                if (change.SourceChanged)
                    m_Link.Source = change.ChangedSource;

                if (change.ValueChanged)
                    m_Link.Value = change.ChangedValue;
            }

            return result;
        }

        /// <summary>
        /// Example: a link in InvalidValue holding "#DIV/0!" whose cell now shows "#N/A" returns
        /// true, so its state is updated. The same text again returns false. Null before and after
        /// also returns false.
        /// </summary>
        private static bool StateIsInvalidButWillBeUpdatedByValueChanged(XlsChange args,
            IManagedLiveLink link)
        {
            if (link.State == LiveLinkState.InvalidValue && args.ValueChanged)
            {
                if ((link.Value == null && args.ChangedValue != null) ||
                    (link.Value != null && args.ChangedValue == null))
                    return true;

                if ((link.Value != null) && (!link.Value.Equals(args.ChangedValue)))
                    return true;
            }

            return false;
        }


        private ILiveLinkOperationResult DetectChanges(XlsChange change)
        {
            // An ill-defined source gives Error. Missing files, names and sheets below give Broken
            // instead.
            if (!m_Link.Source.Valid)
            {
                change.ChangedState = LiveLinkState.Error;
                return LiveLinkOperationResult.CreateFailure(m_Link, Messages.SourceIsNotDefinedProperly());
            }

            // Specific checks against xls file.
            string failureReason;
            // The filename is corrected only for links that are not ValidLive, so a link read live
            // last time keeps its filename.
            if (m_Link.State != LiveLinkState.ValidLive)
            {
                LiveLinkSource fixed_;
                if (m_FixFilenameIfRequired(change.ChangedSource, out fixed_))
                    change.ChangedSource = (XlsSource) fixed_;
            }


            IXlsBook changedBook;
            if (!m_App.TryGetBook(change.ChangedSource, out changedBook, out failureReason))
            {
                change.ChangedState = LiveLinkState.Broken;
                return LiveLinkOperationResult.CreateFailure(m_Link, failureReason);
            }

            // The source's own sheet and cell are used unless a named reference below resolves to
            // others.
            string targetSheet = change.ChangedSource.Sheet;
            var targetCell = change.ChangedSource.Cell;
            if (change.ChangedSource.IsNamed)
            {
                string resolvedSheet;
                string resolvedCell;
                if (changedBook.TryResolveNamedReference(change.ChangedSource.Name, change.ChangedSource.Scope,
                    out resolvedSheet, out resolvedCell))
                {
                    // The source is cloned only when the name now points somewhere else, so a
                    // moved name updates the stored sheet and cell once the read succeeds.
                    if (change.ChangedSource.Sheet != resolvedSheet || change.ChangedSource.Cell != resolvedCell)
                        change.ChangedSource = change.ChangedSource.CloneForNewSheetAndCell(resolvedSheet, resolvedCell);

                    targetSheet = resolvedSheet;
                    targetCell = resolvedCell;
                }
                else
                {
                    change.ChangedState = LiveLinkState.Broken;
                    // The message depends on whether the name was looked up workbook-wide or in
                    // one sheet's scope.
                    var nameNotDefinedReason = change.ChangedSource.HasGlobalScope
                        ? Messages.XlsNameNotDefinedInGlobalScope(change.ChangedSource.Name)
                        : Messages.XlsNameNotDefinedInWorksheetScope(change.ChangedSource.Name,
                            change.ChangedSource.Scope);
                    return LiveLinkOperationResult.CreateFailure(m_Link, nameNotDefinedReason);
                }
            }

            IXlsSheet changedSheet;
            if (!changedBook.TryGetSheet(targetSheet, out changedSheet, out failureReason))
            {
                change.ChangedState = LiveLinkState.Broken;
                return LiveLinkOperationResult.CreateFailure(m_Link, failureReason);
            }

            return UpdateValue(changedBook, changedSheet, targetCell, change);
        }


        private ILiveLinkOperationResult UpdateValue(IXlsBook book, IXlsSheet targetSheet, string targetCellName,
            XlsChange change)
        {
            // The state is set to valid up front, and each failure below overrides it.
            change.ChangedState = book.IsLive ? LiveLinkState.ValidLive : LiveLinkState.ValidNotLive;

            IXlsCell cell;
            string failureReason;
            if (!targetSheet.TryGetCell(targetCellName, out cell, out failureReason))
            {
                change.ChangedState = LiveLinkState.Broken;
                return LiveLinkOperationResult.CreateFailure(m_Link,
                    change.ChangedSource.IsNamed
                        ? Messages.XlsUnableToLocateNamedValueReference(change.ChangedSource.Url, failureReason)
                        : Messages.XlsUnableToLocateCellValueReference(change.ChangedSource.Url, failureReason));
            }

            try
            {
                // The using block disposes the cell on every path, including exceptions.
                using (cell)
                {
                    // The error text is kept as the changed value. Update only writes values on
                    // success, so it never reaches the link, but
                    // StateIsInvalidButWillBeUpdatedByValueChanged compares it to decide the
                    // state.
                    if (cell.IsValueError)
                    {
                        change.ChangedState = LiveLinkState.InvalidValue;
                        change.ChangedValue = cell.ValueErrorText;
                        return LiveLinkOperationResult.CreateFailure(m_Link, Messages.InvalidDueToErrorInReferencedValue());
                    }

                    change.ChangedValue = cell.Value;
                    return LiveLinkOperationResult.CreateSucceeded(m_Link);
                }
            }
            catch (LiveLinkException ex)
            {
                change.ChangedState = LiveLinkState.Error;
                return LiveLinkOperationResult.CreateFatal(ex, m_Link);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                change.ChangedState = LiveLinkState.Error;
                return LiveLinkOperationResult.CreateFatal(ex, m_Link);
            }
        }


        /// <summary>
        /// Returns true with a replacement source. When it returns false, changed is not used.
        /// </summary>
        internal delegate bool TryFixFilename(LiveLinkSource original, out LiveLinkSource changed);
    }
}
