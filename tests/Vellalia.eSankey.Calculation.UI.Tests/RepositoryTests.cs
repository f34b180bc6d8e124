/*
 * Checks the plug-in's repositories on the hosted document. Options saved through
 * IOptionsModelRepository must be readable through IOptionsRepository and again through the model
 * repository. The SI units text must list kg, and the recently-used list of EntryCollectionWithMru
 * must be capped and reordered as entries are added.
 */
using System;
using System.Linq;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Options;
using Vellalia.eSankey.Calculation.UI.Entries;
using Vellalia.eSankey.Calculation.UI.Options;
using Vellalia.eSankey.Calculation.UI.SiUnits;
using Xunit;

namespace Vellalia.eSankey.Calculation.UI.Tests
{
    public class RepositoryTests
    {
        [Fact]
        public void Options_AreStoredWithTheDocument()
        {
            HostedPlugin.RunWithDialogs(() =>
            {
                using (var hosted = new HostedPlugin())
                {
                    var repository = hosted.Resolve<IOptionsModelRepository>();
                    var options = repository.Get(hosted.ModelId);
                    options.Tolerance = 1e-6;
                    options.MaxNumberOfLoops = 12;
                    repository.Save(options);

                    // The saved value must also be visible through the lower-level
                    // IOptionsRepository.
                    Assert.True(hosted.Resolve<IOptionsRepository>().TryGetOptions(hosted.ModelId, out var stored));
                    Assert.Equal(1e-6, stored.Tolerance);
                    Assert.Equal(12, repository.Get(hosted.ModelId).MaxNumberOfLoops);
                }
            });
        }

        [Fact]
        public void SiUnits_ListTheUnitsOfTheUnitFile()
        {
            HostedPlugin.RunWithDialogs(() =>
            {
                using (var hosted = new HostedPlugin())
                {
                    var text = hosted.Resolve<ISiUnitsProvider>().GetSiUnitsModel().UnitTypesAndUnits;

                    // Each unit in the text is preceded by a tab and followed by a line break.
                    Assert.Contains("\tkg" + Environment.NewLine, text);
                }
            });
        }

        [Fact]
        public void RecentlyUsedEntries_KeepTheSevenLatestNewestFirst()
        {
            HostedPlugin.RunWithDialogs(() =>
            {
                using (var hosted = new HostedPlugin())
                {
                    // Water and Electricity plus six new entries give eight entries, so indices 0
                    // to 7 exist.
                    for (var i = 0; i < 6; i++)
                    {
                        hosted.Document.AddEntry("Entry " + i, hosted.Mass, "#000000");
                    }
                    var entries = new EntryCollectionWithMru(hosted.ModelId, hosted.Resolve<IEntryRepository>(), hosted.Resolve<IMruEntryService>());
                    var all = Enumerable.Range(0, entries.Count).Select(i => entries[i]).ToList();

                    // Adding all eight and then all[3] again is expected to cap the list at seven
                    // and move all[3] to the front. That leaves all[7] second, and all[0], the
                    // oldest, drops out.
                    all.ForEach(entries.MruEntries.Add);
                    entries.MruEntries.Add(all[3]);

                    Assert.Equal(7, entries.MruEntries.Count);
                    Assert.Equal(all[3].Id, entries.MruEntries[0].Id);
                    Assert.Equal(all[7].Id, entries.MruEntries[1].Id);
                    Assert.DoesNotContain(Enumerable.Range(0, 7), i => entries.MruEntries[i].Id == all[0].Id);
                }
            });
        }
    }
}
