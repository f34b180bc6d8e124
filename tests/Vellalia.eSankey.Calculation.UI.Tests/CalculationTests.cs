/*
 * Drives the calculate, reset and clear-error actions of the plug-in against HostedPlugin's
 * supply, mixer and customer document. Each test first saves process operations through
 * IProcessOperationsService. The checks cover the computed flows written into the host document,
 * the process error texts and the application events the recorder collected. Every test builds a
 * fresh HostedPlugin on its own STA thread through RunWithDialogs and disposes it at the end.
 */
using System.Linq;
using CalculationHostExample;
using Vellalia.eSankey.Calculation.Application;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Difference;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Split;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Sum;
using Vellalia.eSankey.Calculation.UI.Calculation;
using Xunit;

namespace Vellalia.eSankey.Calculation.UI.Tests
{
    public class CalculationTests
    {
        /// <summary>
        /// Id of the action that HostedPlugin.Run looks up among the plug-in's action elements and
        /// their children.
        /// </summary>
        private const string Calculate = "vellalia.esankey.calculation.calculate";

        /// <summary>
        /// Saves a sum operation for the given entry on the mixer, directed to its output. With
        /// Water, the 100 kg arriving from the supply is passed on to the mixer's single outgoing
        /// arrow.
        /// </summary>
        private static void Sum(HostedPlugin hosted, InMemoryDocument.Entry entry)
        {
            hosted.Resolve<IProcessOperationsService>().Save(new SaveProcessOperation(
                new SumConfiguration(hosted.ModelId, HostedPlugin.Id(hosted.Mixer), HostedPlugin.Id(entry), SpecificationDirection.ToOutput)));
        }

        [Fact]
        public void Calculate_SolvesTheNetAndWritesTheComputedFlowsBack()
        {
            HostedPlugin.RunWithDialogs(() =>
            {
                using (var hosted = new HostedPlugin())
                {
                    Sum(hosted, hosted.Water);

                    Assert.True(hosted.Run(Calculate).Succeeded);

                    // The 100 kg of water from the supply comes out of the mixer as a computed
                    // flow to the customer.
                    Assert.Equal(100, hosted.ComputedFlow(hosted.MixerToCustomer, hosted.Water), 6);
                    Assert.All(hosted.Document.Processes, p => Assert.Equal(string.Empty, p.Error));
                    // Exactly one Calculated event is expected, and it counts the single computed
                    // mixer-to-customer flow.
                    Assert.Equal(1, hosted.Events.OfType<Calculated>().Single().CalculatedFlowCount);
                }
            });
        }

        [Fact]
        public void Calculate_SetsProcessErrorsAndReportsUnitMismatch_ClearErrorMessagesRemovesThem()
        {
            HostedPlugin.RunWithDialogs(() =>
            {
                using (var hosted = new HostedPlugin())
                {
                    // The mixer would pass kilograms of water on as kilowatt hours of electricity.
                    Sum(hosted, hosted.Electricity);

                    // The result is not asserted, because this run is meant to end with an error
                    // on the mixer.
                    hosted.Run(Calculate);

                    Assert.Single(hosted.Events.OfType<UnitTypeMismatchDetected>());
                    Assert.NotEqual(string.Empty, hosted.Mixer.Error);
                    // The mismatch marks only the mixer with an error message.
                    Assert.Equal(1, hosted.Events.OfType<Calculated>().Single().CountOfProcessesWithErrorMessage);

                    // Clearing the error messages must empty the mixer's error text that the
                    // calculation set.
                    hosted.Run("vellalia.esankey.calculation.clearErrorMessages");

                    Assert.Equal(string.Empty, hosted.Mixer.Error);
                }
            });
        }

        [Fact]
        public void Calculate_ReportsFlowsTheHostRefuses()
        {
            HostedPlugin.RunWithDialogs(() =>
            {
                using (var hosted = new HostedPlugin())
                {
                    // The customer gets what the mixer receives less the 150 kg it gives the store:
                    // -50 kg, which the host refuses.
                    var store = hosted.Document.AddProcess("Store");
                    // A manual flow of 150 kg leaves the mixer for the store, which is more than
                    // the 100 kg the mixer receives.
                    hosted.Document.AddFlow(hosted.Document.Connect(hosted.Mixer, store, "Mixer to store"), hosted.Water, 150);
                    // The difference operation gives the customer the mixer's water input less its
                    // other outputs: 100 − 150 = −50 kg.
                    hosted.Resolve<IProcessOperationsService>().Save(new SaveProcessOperation(new DifferenceConfiguration(hosted.ModelId,
                        HostedPlugin.Id(hosted.Mixer), HostedPlugin.Id(hosted.Water), HostedPlugin.Id(hosted.Customer), SpecificationDirection.ToOutput)));

                    hosted.Run(Calculate);

                    var failure = hosted.Events.OfType<CalculatedFlowCreationFailed>().Single();
                    // The host's refusal shows up as a CalculatedFlowCreationFailed event carrying
                    // the host's NegativeQuantity caption.
                    Assert.Equal(CalculationHostExample.InMemoryPluginHost.NegativeQuantity, failure.Caption);
                    // The refused flow is not kept, so the document ends with no computed flows.
                    Assert.Empty(hosted.Host.GetComputedFlows(hosted.Document.Id));
                }
            });
        }

        [Fact]
        public void ResetCalculation_DeletesTheComputedFlows()
        {
            HostedPlugin.RunWithDialogs(() =>
            {
                using (var hosted = new HostedPlugin())
                {
                    Sum(hosted, hosted.Water);
                    hosted.Run(Calculate);

                    // Resetting removes what the calculation wrote but leaves the manual input in
                    // place.
                    Assert.True(hosted.Run("vellalia.esankey.calculation.reset").Succeeded);

                    Assert.Empty(hosted.Host.GetComputedFlows(hosted.Document.Id));
                    // Only the manual 100 kg supply-to-mixer flow remains.
                    Assert.Single(hosted.Host.GetManualFlows(hosted.Document.Id));
                }
            });
        }

        [Fact]
        public void Calculate_SolvesLoopsWithinTheLoopLimitAndReportsThemBeyondIt()
        {
            HostedPlugin.RunWithDialogs(() =>
            {
                using (var hosted = new HostedPlugin())
                {
                    // The separator sends half of what it gets back to the mixer: 200 kg circulate,
                    // 100 kg reach the customer.
                    var separator = hosted.Document.AddProcess("Separator");
                    // Without the direct arrow, the water can reach the customer only through the
                    // separator.
                    hosted.Document.Arrows.Remove(hosted.MixerToCustomer);
                    var mixerToSeparator = hosted.Document.Connect(hosted.Mixer, separator, "Mixer to separator");
                    var toCustomer = hosted.Document.Connect(separator, hosted.Customer, "Separator to customer");
                    var back = hosted.Document.Connect(separator, hosted.Mixer, "Separator to mixer");
                    Sum(hosted, hosted.Water);
                    // The split weights are 1:1 between customer and mixer. If x is the amount
                    // returned, then x = (100 + x) / 2, which gives x = 100, so 200 kg go from the
                    // mixer to the separator.
                    var split = new SplitConfiguration(hosted.ModelId, HostedPlugin.Id(separator), SpecificationDirection.ToOutput);
                    split.Add(HostedPlugin.Id(hosted.Customer), 1);
                    split.Add(HostedPlugin.Id(hosted.Mixer), 1);
                    hosted.Resolve<IProcessOperationsService>().Save(new SaveProcessOperation(split));

                    hosted.Run(Calculate);

                    Assert.Equal(200, hosted.ComputedFlow(mixerToSeparator, hosted.Water), 6);
                    Assert.Equal(100, hosted.ComputedFlow(toCustomer, hosted.Water), 6);
                    Assert.Equal(100, hosted.ComputedFlow(back, hosted.Water), 6);

                    // Options saved through this repository apply to the next calculate run.
                    var optionsRepository = hosted.Resolve<UI.Options.IOptionsModelRepository>();
                    var options = optionsRepository.Get(hosted.ModelId);
                    options.MaxNumberOfLoops = 1;
                    optionsRepository.Save(options);

                    // With MaxNumberOfLoops set to 1, this run is expected to leave no computed
                    // flow to the customer and to put an error on the separator.
                    hosted.Run(Calculate);

                    Assert.Empty(hosted.Host.GetComputedFlows(hosted.Document.Id, toCustomer.Id));
                    Assert.NotEqual(string.Empty, separator.Error);
                }
            });
        }
    }
}
