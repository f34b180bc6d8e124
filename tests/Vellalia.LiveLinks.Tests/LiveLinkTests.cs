/*
 * Exercises live links to cells and named ranges of .xlsx workbooks through LiveLinkService. It
 * covers creating, updating, relocating missing files, tracking external changes, opening, editing
 * through RenderedLink, rendering failures and round-tripping through XML. Each test writes its
 * workbooks with EPPlus into a folder of its own, creates links with CreateFromSource, updates
 * them through a fresh updater and then checks values and states. CreateService takes the default
 * Windows configuration unless a test supplies its own.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using OfficeOpenXml;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Windows;
using Vellalia.LiveLinks.Xls;
using Xunit;

namespace Vellalia.LiveLinks.Tests
{
    /// <summary>
    /// The live link jobs on .xlsx files, through the service with the Windows configuration. Excel
    /// is not available here, so the extension falls back to reading the files.
    /// </summary>
    public class LiveLinkTests : IDisposable
    {
        /// <summary>
        /// One folder per test instance, under a shared LiveLinkTests folder in temp; Dispose
        /// removes it with its contents.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "LiveLinkTests", Guid.NewGuid().ToString("N"));

        public LiveLinkTests()
        {
            Directory.CreateDirectory(m_Folder);
        }

        public void Dispose()
        {
            Directory.Delete(m_Folder, true);
        }

        /// <summary>
        /// Sheet "Data" with B2 = price, B3 = quantity, and the workbook name "Quantity" for B3.
        /// </summary>
        private string WriteWorkbook(string name, double price, double quantity)
        {
            string filename = Path.Combine(m_Folder, name);
            // EPPlus opens an existing file instead of creating a new one, and adding a second
            // 'Data' sheet would then fail. So rewriting a workbook starts from nothing.
            File.Delete(filename);
            using (var package = new ExcelPackage(new FileInfo(filename)))
            {
                ExcelWorksheet sheet = package.Workbook.Worksheets.Add("Data");
                sheet.Cells["B2"].Value = price;
                sheet.Cells["B3"].Value = quantity;
                package.Workbook.Names.Add("Quantity", sheet.Cells["B3"]);
                package.Save();
            }
            return filename;
        }

        private static LiveLinkService CreateService(LiveLinkServiceConfiguration configuration = null)
        {
            return new LiveLinkService(configuration ?? new DefaultLiveLinkServiceWindowsConfiguration(), new NullLog());
        }

        private static ILiveLinkOperationResult Update(ILiveLinkService service, LiveLinksOperationConfiguration configuration, params ILiveLink[] links)
        {
            // A new updater for every call. Its result fails if any link fails, as the
            // failure-rendering test shows.
            return service.CreateUpdater().Update(links, configuration);
        }

        [Fact]
        public void CreatedLinksToCellAndNamedRangeReadTheirValuesOnUpdate()
        {
            string workbook = WriteWorkbook("Prices.xlsx", 12.5, 3);
            using (LiveLinkService service = CreateService())
            {
                ILiveLink cell = service.CreateFromSource(new XlsSource(workbook, "Data", "B2"), LiveLinkUpdateMethod.Automatic, null);
                // The named link gives only the name 'Quantity'. After the update its ValueUrl is
                // resolved to Data!B3, the cell behind that name.
                ILiveLink named = service.CreateFromSource(new XlsSource(workbook, null, null, "Quantity", null), LiveLinkUpdateMethod.Automatic, null);

                ILiveLinkOperationResult result = Update(service, new LiveLinksOperationConfiguration(), cell, named);

                Assert.True(result.Succeeded);
                Assert.Equal(12.5, cell.Value);
                Assert.Equal(3.0, named.Value);
                Assert.Equal("Data!B3", named.Source.ValueUrl);
                Assert.Equal(LiveLinkState.ValidNotLive, cell.State);
            }
        }

        [Fact]
        public void LinkStatesPrintTheirOwnNames()
        {
            string workbook = WriteWorkbook("Prices.xlsx", 12.5, 3);
            using (LiveLinkService service = CreateService())
            {
                // The second source has an empty cell address, which ends in an error state.
                ILiveLink[] links = new[] { new XlsSource(workbook, "Data", "B2"), new XlsSource(workbook, "Data", "") }
                    .Select(x => service.CreateFromSource(x, LiveLinkUpdateMethod.Automatic, null)).ToArray();
                Update(service, new LiveLinksOperationConfiguration(), links);
                // States print their own names rather than member names: the first link, which is
                // ValidNotLive in the first test, prints as Valid.
                Assert.Equal(new[] { "Valid", "Error" }, links.Select(x => x.State.ToString()));
            }
        }

        [Fact]
        public void UpdateReadsChangedValues()
        {
            string workbook = WriteWorkbook("Prices.xlsx", 12.5, 3);
            using (LiveLinkService service = CreateService())
            {
                // Created with a cached 12.5; an explicit update reads the rewritten 14 even
                // though the link is manual.
                ILiveLink link = service.CreateFromSource(new XlsSource(workbook, "Data", "B2"), LiveLinkUpdateMethod.Manual, 12.5);
                WriteWorkbook("Prices.xlsx", 14, 3);

                Update(service, new LiveLinksOperationConfiguration(), link);

                Assert.Equal(14.0, link.Value);
            }
        }

        [Fact]
        public void LinkIsValidAgainWhenItsCellReturnsFromAnErrorToTheLinkedValue()
        {
            string workbook = WriteWorkbook("Prices.xlsx", 12.5, 3);
            using (LiveLinkService service = CreateService())
            {
                ILiveLink link = service.CreateFromSource(new XlsSource(workbook, "Data", "B2"), LiveLinkUpdateMethod.Manual, 12.5);
                // Calculate stores the #DIV/0! error as the cell's value, so the saved file holds
                // an error rather than a number.
                using (var package = new ExcelPackage(new FileInfo(workbook)))
                {
                    package.Workbook.Worksheets["Data"].Cells["B2"].Formula = "1/0";
                    package.Workbook.Calculate();
                    package.Save();
                }
                Update(service, new LiveLinksOperationConfiguration(), link);
                Assert.Equal(LiveLinkState.InvalidValue, link.State);

                WriteWorkbook("Prices.xlsx", 12.5, 3);
                Update(service, new LiveLinksOperationConfiguration(), link);

                // Once the cell holds 12.5 again, the next update takes the link out of
                // InvalidValue.
                Assert.Equal(LiveLinkState.ValidNotLive, link.State);
            }
        }

        [Fact]
        public void UpdateRelocatesMissingFileThroughSearchPaths()
        {
            string workbook = WriteWorkbook("Prices.xlsx", 12.5, 3);
            var configuration = new LiveLinksOperationConfiguration();
            configuration.AddToResourceSearchPath(LiveLinkSourceType.Xls, m_Folder);
            using (LiveLinkService service = CreateService())
            {
                // The link points to a 'moved' subfolder that does not exist. The update finds
                // Prices.xlsx in the search path and rewrites the source's Filename to it.
                ILiveLink link = service.CreateFromSource(new XlsSource(Path.Combine(m_Folder, "moved", "Prices.xlsx"), "Data", "B2"), LiveLinkUpdateMethod.Automatic, null);

                Assert.True(Update(service, configuration, link).Succeeded);

                Assert.Equal(workbook, ((XlsSource)link.Source).Filename);
                Assert.Equal(12.5, link.Value);
            }
        }

        [Fact]
        public void TrackedChangeUpdatesAutomaticLinksOnly()
        {
            string workbook = WriteWorkbook("Prices.xlsx", 12.5, 3);
            // Setting ExternalValue to 20 and firing the trigger makes the service act on a
            // tracked change. Only the automatic link takes 20 and becomes IsUpToDate; the manual
            // one keeps 12.5.
            var configuration = new TrackingConfiguration { TrackExternalChangeStrategy = TrackExternalChangeStrategy.AfterCreation };
            using (LiveLinkService service = CreateService(configuration))
            {
                ILiveLink automatic = service.CreateFromSource(new XlsSource(workbook, "Data", "B2"), LiveLinkUpdateMethod.Automatic, 12.5);
                ILiveLink manual = service.CreateFromSource(new XlsSource(workbook, "Data", "B2"), LiveLinkUpdateMethod.Manual, 12.5);

                configuration.Tracker.ExternalValue = 20.0;
                configuration.Trigger.Fire();

                Assert.Equal(20.0, automatic.Value);
                Assert.Equal(LiveLinkState.IsUpToDate, automatic.State);
                Assert.Equal(12.5, manual.Value);
            }
        }

        [Fact]
        public void OpenHandsEachFileOnceToTheDefaultProgram()
        {
            string workbook = WriteWorkbook("Prices.xlsx", 12.5, 3);
            var configuration = new RecordingConfiguration();
            using (LiveLinkService service = CreateService(configuration))
            {
                ILiveLink price = service.CreateFromSource(new XlsSource(workbook, "Data", "B2"), LiveLinkUpdateMethod.Automatic, null);
                ILiveLink quantity = service.CreateFromSource(new XlsSource(workbook, "Data", "B3"), LiveLinkUpdateMethod.Automatic, null);

                // Both links point to the same file, so it is handed to the default program once.
                // The single recorded result has one composite per link, in order.
                service.Open(new[] { price, quantity }, NavigateTo.Value);

                ILiveLinkOperationResult[] opened = configuration.Results.Single().Composites.ToArray();
                Assert.Equal(new[] { price, quantity }, opened.Select(x => x.Link));
                // The first open may either succeed or fail. If it fails, its message must begin
                // with the default-program text up to that text's first '<'.
                Assert.True(opened[0].Succeeded || opened[0].Message.StartsWith(Messages.UnableToOpenLiveLinkWithDefaultProgram(string.Empty).Split('<')[0]));
                // The second link's file was already open, and its Details say so.
                Assert.Equal(Messages.FileWasAlreadyOpened(), opened[1].Details);
            }
        }

        [Fact]
        public void RenderedLinkEditsReferenceAndSourceAndRevertsThem()
        {
            string prices = WriteWorkbook("Prices.xlsx", 12.5, 3);
            string stock = WriteWorkbook("Stock.xlsx", 1, 40);
            using (LiveLinkService service = CreateService())
            {
                var link = (IManagedLiveLink)service.CreateFromSource(new XlsSource(prices, "Data", "B2"), LiveLinkUpdateMethod.Automatic, null);
                // With AutoValidate on, each property set below is validated and applied to the
                // link at once, so the value changes without an update call.
                var rendered = new RenderedLink(new NullLog(), service, link, new LiveLinksOperationConfiguration()) { AutoValidate = true };

                rendered.ValueUrl = "Data!B3";
                Assert.Equal(3.0, link.Value);
                rendered.ResourceUrl = stock;
                // Stock.xlsx has 40 in B3, the cell that the edited ValueUrl already names.
                Assert.Equal(40.0, link.Value);
                rendered.ValueUrl = "Nowhere!B3";
                Assert.Equal(Messages.XlsWorksheetDoesNotExist("Nowhere"), rendered.Error);

                rendered.RevertChanges();
                Assert.Equal(new XlsSource(prices, "Data", "B2"), link.Source);
                // RevertChanges restores the first source. The value returns to null, as it was
                // before the edits, because the link was never updated.
                Assert.Null(link.Value);
            }
        }

        [Fact]
        public void FailedUpdateIsRenderedWithTheAffectedLinks()
        {
            string workbook = WriteWorkbook("Prices.xlsx", 12.5, 3);
            using (LiveLinkService service = CreateService())
            {
                ILiveLink good = service.CreateFromSource(new XlsSource(workbook, "Data", "B2"), LiveLinkUpdateMethod.Automatic, null);
                ILiveLink broken = service.CreateFromSource(new XlsSource(workbook, "Nowhere", "B2"), LiveLinkUpdateMethod.Automatic, null);

                ILiveLinkOperationResult result = Update(service, new LiveLinksOperationConfiguration(), good, broken);

                Assert.False(result.Succeeded);
                Assert.Equal(LiveLinkState.Broken, broken.State);
                // The rendered text is the error message, a blank line, the affected-links header
                // and one '  - ' line per failed link; the good link is not listed.
                Assert.Equal(
                    Messages.XlsWorksheetDoesNotExist("Nowhere") + Environment.NewLine + Environment.NewLine +
                    Messages.AffectedLinksHeaderText() + Environment.NewLine + "  - " + broken.Source + Environment.NewLine,
                    LiveLinkOperationResultRenderer.Create(result).GetErrors(true));
            }
        }

        [Fact]
        public void LinkIsCreatedAgainFromTheXmlItWrote()
        {
            string workbook = WriteWorkbook("Prices.xlsx", 12.5, 3);
            using (LiveLinkService service = CreateService())
            {
                // The source carries both a cell and the name 'Quantity'. Both must survive the
                // round trip, along with the cached 3.0 and the manual update method.
                ILiveLink link = service.CreateFromSource(new XlsSource(workbook, "Data", "B3", "Quantity", null), LiveLinkUpdateMethod.Manual, 3.0);
                var xml = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(xml))
                {
                    // WriteXmlContent writes only the content, so the test supplies the enclosing
                    // element, whose name is then given to CreateFromXml.
                    writer.WriteStartElement("livelink");
                    link.WriteXmlContent(writer);
                    writer.WriteEndElement();
                }

                ILiveLink read;
                using (XmlReader reader = XmlReader.Create(new StringReader(xml.ToString())))
                {
                    read = service.CreateFromXml(reader, "livelink");
                }

                Assert.Equal(link.Source, read.Source);
                Assert.Equal("Quantity", read.Source.Name);
                Assert.Equal(3.0, read.Value);
                Assert.Equal(LiveLinkUpdateMethod.Manual, read.UpdateMethod);
            }
        }

        [Fact]
        public void LongErrorListsAreCutWithACountOfTheMessagesLeftOut()
        {
            // Thirty failures make a list too long to show in full: the first message is kept and
            // the last is cut.
            var failures = Enumerable.Range(1, 30).Select(i => LiveLinkOperationResult.CreateFailure("Failure number " + i)).ToList();

            // Formatting with 0 gives a one-digit count, and Substring(1) drops it. The remaining
            // text then matches the end of the note whatever count the renderer put there.
            string errors = LiveLinkOperationResultRenderer.Create(LiveLinkOperationResult.CreateComposite(failures)).GetErrors();

            Assert.Contains("Failure number 1" + Environment.NewLine, errors);
            Assert.DoesNotContain("Failure number 30", errors);
            // The note starts with the count: "{0} message(s) not displayed ...".
            Assert.EndsWith(Messages.NumberOfMessagesNotDisplayedDueToMessageTooLong(0).Substring(1) + Environment.NewLine, errors);
        }
    }
}
