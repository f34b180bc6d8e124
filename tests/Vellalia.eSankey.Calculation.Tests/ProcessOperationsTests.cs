/*
 * Checks that each process operation, validated and saved through the service that FakeModel
 * builds, stores the expected specification. The checks cover which entry, arrow, cell type and
 * expression each named input and output row holds. Each check builds a small graph with
 * AddProcess and Connect, fills a configuration and passes it to ValidateAndSave. ValidateAndSave
 * demands OK validation before saving and returns the specification stored for the process. The
 * remaining checks cover validation errors and warnings, detection of duplicate arrows, and
 * removal of a stored operation when a ProcessSpecified event is dispatched.
 */
using System;
using System.Linq;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Automatic;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Difference;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Ignore;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Merge;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Split;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Sum;
using Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Transform;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications;
using Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications.Items;
using Vellalia.eSankey.Calculation.Properties;
using Vellalia.Core.DomainModel;
using Xunit;
using SplitOperation = Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Split.Operation;
using SumOperation = Vellalia.eSankey.Calculation.DomainModel.ProcessOperations.Operations.Sum.Operation;

namespace Vellalia.eSankey.Calculation.Tests
{
    public class ProcessOperationsTests
    {
        /// <summary>
        /// Generic entry ids that stand for all input flows and all output flows; rows that link
        /// every flow carry them.
        /// </summary>
        private static readonly EntryId AllInputs = new EntryId(GenericEntryCollection.GenericAllInputFlowsGuid);
        private static readonly EntryId AllOutputs = new EntryId(GenericEntryCollection.GenericAllOutputFlowsGuid);

        private readonly FakeModel m_Model = new FakeModel();
        private readonly ProcessOperationsService m_Service;

        public ProcessOperationsTests()
        {
            // xUnit creates a new instance for each test, so every test starts with an empty model
            // and its own service.
            m_Service = m_Model.CreateService();
        }

        /// <summary>
        /// Validates and saves as the operations dialog does, and returns the stored specification.
        /// </summary>
        private ProcessSpecification ValidateAndSave(ProcessOperationConfiguration configuration)
        {
            var processInfo = new ProcessInfo(configuration.ModelId, configuration.ProcessId);
            // Validation runs before saving, as in the operations dialog. Any severity other than
            // OK fails here, before anything is stored.
            Assert.Equal(ValidationSeverity.OK, m_Service.Validate(configuration.Id, processInfo, configuration.Direction).Severity);
            m_Service.Save(new SaveProcessOperation(configuration));
            // The operation stored for the process must carry the configuration's Id.
            Assert.Equal(configuration.Id, m_Model.Operations[configuration.ProcessId].Id);
            return m_Model.Specifications[configuration.ProcessId];
        }

        /// <summary>
        /// Packing the four fields into a tuple lets one assertion compare a whole row and show all
        /// four values if it fails.
        /// </summary>
        private static (EntryId, ArrowId, InOutCellType, string) Item(InOutItem item)
        {
            return (item.EntryId, item.LinkGroupId, item.CellType, item.CellExpression);
        }

        [Fact]
        public void SumPutsTheTotalOfAllInputsOnTheSingleOutput()
        {
            var p = m_Model.AddProcess("P");
            m_Model.Connect(m_Model.AddProcess("A"), p);
            m_Model.Connect(m_Model.AddProcess("B"), p);
            var toC = m_Model.Connect(p, m_Model.AddProcess("C"));
            var entry = new EntryId(Guid.NewGuid());

            var specification = ValidateAndSave(new SumConfiguration(FakeModel.Id, p, entry, SpecificationDirection.ToOutput));

            Assert.Equal(ProcessSpecificationType.User_m_Defined_Functions, specification.DataSet.ProcessSpecificationType);
            // Sum's only input row links all inputs over all arrows. The output to C is simply
            // that input, In00, which is the total.
            Assert.Equal((AllInputs, specification.Interface.AllArrows, InOutCellType.Link, ""), Item(specification.DataSet.Inputs["In00"]));
            Assert.Equal((entry, toC, InOutCellType.Expression, "In00"), Item(specification.DataSet.Outputs["Out00"]));
            Assert.IsType<Sum>(m_Model.Operations[p]);
        }

        [Fact]
        public void SplitSharesAllInputsAmongTheNeighboursByRatio()
        {
            var p = m_Model.AddProcess("P");
            var c = m_Model.AddProcess("C");
            var d = m_Model.AddProcess("D");
            m_Model.Connect(m_Model.AddProcess("A"), p);
            var toC = m_Model.Connect(p, c);
            var toD = m_Model.Connect(p, d);
            var configuration = new SplitConfiguration(FakeModel.Id, p, SpecificationDirection.ToOutput);
            // The ratios add up to 8, so C gets In00 * 2 / 8 and D gets In00 * 6 / 8. With 100 in,
            // C gets 25 and D gets 75.
            configuration.Add(c, 2);
            configuration.Add(d, 6);

            var specification = ValidateAndSave(configuration);

            // Split's output rows are named Out1 and Out2, numbered in the order the neighbours
            // were added.
            Assert.Equal((AllInputs, toC, InOutCellType.Expression, "In00 * 2 / 8"), Item(specification.DataSet.Outputs["Out1"]));
            Assert.Equal((AllInputs, toD, InOutCellType.Expression, "In00 * 6 / 8"), Item(specification.DataSet.Outputs["Out2"]));
            Assert.Equal(2, ((Split)m_Model.Operations[p]).GetRatios().Count());
        }

        [Fact]
        public void MergePassesAllInputsThroughToTheSingleOutput()
        {
            var p = m_Model.AddProcess("P");
            m_Model.Connect(m_Model.AddProcess("A"), p);
            m_Model.Connect(m_Model.AddProcess("B"), p);
            var toC = m_Model.Connect(p, m_Model.AddProcess("C"));

            var specification = ValidateAndSave(new MergeConfiguration(FakeModel.Id, p, SpecificationDirection.ToOutput));

            Assert.Equal((AllInputs, toC, InOutCellType.Expression, "In00"), Item(specification.DataSet.Outputs["Out00"]));
        }

        [Fact]
        public void TransformGivesEachNeighbourItsEntryAndShare()
        {
            var p = m_Model.AddProcess("P");
            var c = m_Model.AddProcess("C");
            var d = m_Model.AddProcess("D");
            m_Model.Connect(m_Model.AddProcess("A"), p);
            var toC = m_Model.Connect(p, c);
            var toD = m_Model.Connect(p, d);
            var steam = new EntryId(Guid.NewGuid());
            var ash = new EntryId(Guid.NewGuid());
            var configuration = new TransformConfiguration(FakeModel.Id, p, SpecificationDirection.ToOutput);
            // The shares add up to 5. With 100 in, C gets 40 as steam and D gets 60 as ash.
            configuration.Add(c, steam, 2);
            configuration.Add(d, ash, 3);

            var specification = ValidateAndSave(configuration);

            Assert.Equal((steam, toC, InOutCellType.Expression, "In00 * 2 / 5"), Item(specification.DataSet.Outputs["Out1"]));
            Assert.Equal((ash, toD, InOutCellType.Expression, "In00 * 3 / 5"), Item(specification.DataSet.Outputs["Out2"]));
        }

        [Fact]
        public void DifferenceGivesTheChosenOutputWhatTheOtherOutputsLeave()
        {
            var p = m_Model.AddProcess("P");
            var c = m_Model.AddProcess("C");
            m_Model.Connect(m_Model.AddProcess("A"), p);
            var toC = m_Model.Connect(p, c);
            m_Model.Connect(p, m_Model.AddProcess("D"));
            var loss = new EntryId(Guid.NewGuid());

            var specification = ValidateAndSave(new DifferenceConfiguration(FakeModel.Id, p, loss, c, SpecificationDirection.ToOutput));

            Assert.Equal((AllInputs, specification.Interface.AllArrows, InOutCellType.Link, ""), Item(specification.DataSet.Inputs["In01"]));
            Assert.Equal((AllOutputs, specification.Interface.AllArrows, InOutCellType.Link, ""), Item(specification.DataSet.Outputs["Out00"]));
            // In01 links all inputs and Out00 links all outputs, and the row to C holds In01 -
            // Out00. For example, In01 = 100 and Out00 = 70 give 30 on the loss entry.
            Assert.Equal((loss, toC, InOutCellType.Expression, "In01 - Out00"), Item(specification.DataSet.Outputs["Out01"]));
        }

        [Fact]
        public void IgnoreReplacesAnEarlierOperationWithAnEmptyUnspecifiedSpecification()
        {
            var p = m_Model.AddProcess("P");
            m_Model.Connect(m_Model.AddProcess("A"), p);
            m_Model.Connect(p, m_Model.AddProcess("C"));
            var summed = ValidateAndSave(new SumConfiguration(FakeModel.Id, p, new EntryId(Guid.NewGuid()), SpecificationDirection.ToOutput));

            var specification = ValidateAndSave(new IgnoreConfiguration(FakeModel.Id, p, SpecificationDirection.ToOutput));

            // Ignore keeps the specification object that Sum stored and empties it, rather than
            // storing a new one.
            Assert.Same(summed, specification);
            Assert.Empty(specification.DataSet.Inputs);
            Assert.Empty(specification.DataSet.Outputs);
            Assert.False(specification.IsSpecified);
            Assert.Equal(ProcessSpecificationType.Unspecified, specification.DataSet.ProcessSpecificationType);
            Assert.IsType<Ignore>(m_Model.Operations[p]);
        }

        [Fact]
        public void AutomaticLeavesAnEmptySpecificationOfUnknownType()
        {
            // The process has no arrows at all, and Automatic still validates as OK.
            var p = m_Model.AddProcess("P");

            var specification = ValidateAndSave(new AutomaticConfiguration(FakeModel.Id, p, SpecificationDirection.ToInput));

            Assert.Equal(ProcessSpecificationType.Unknown, specification.DataSet.ProcessSpecificationType);
            Assert.Empty(specification.DataSet.Inputs);
            // The direction from the configuration is kept on the stored operation.
            Assert.Equal(SpecificationDirection.ToInput, m_Model.Operations[p].Direction);
        }

        [Fact]
        public void PrerequisitesOfAnOperationAreCheckedPerDirection()
        {
            var p = m_Model.AddProcess("P");
            m_Model.Connect(m_Model.AddProcess("A"), p);
            m_Model.Connect(p, m_Model.AddProcess("C"));
            // With one input and two outputs, Sum toward the outputs is an error whose message
            // names the operation. Toward the inputs it is OK.
            m_Model.Connect(p, m_Model.AddProcess("D"));
            var processInfo = new ProcessInfo(FakeModel.Id, p);

            var sumToOutput = m_Service.Validate(SumOperation.Id, processInfo, SpecificationDirection.ToOutput);

            Assert.Equal(ValidationSeverity.Error, sumToOutput.Severity);
            Assert.Contains(Resources.ProcessOperationSumName, sumToOutput.Message);
            Assert.Equal(ValidationSeverity.OK, m_Service.Validate(SumOperation.Id, processInfo, SpecificationDirection.ToInput).Severity);
        }

        [Fact]
        public void TwoArrowsBetweenTheSameProcessesAreFound()
        {
            var p = m_Model.AddProcess("P");
            var a = m_Model.AddProcess("A");
            m_Model.Connect(a, p);
            m_Model.Connect(p, m_Model.AddProcess("C"));
            var processInfo = new ProcessInfo(FakeModel.Id, p);
            Assert.False(m_Service.HasMultipleArrowsConnectingToTheSameProcess(processInfo));

            // A second arrow from A to P makes the check return true.
            m_Model.Connect(a, p);

            Assert.True(m_Service.HasMultipleArrowsConnectingToTheSameProcess(processInfo));
        }

        [Fact]
        public void NeighboursSharingNameAndKeyGiveAWarning()
        {
            var p = m_Model.AddProcess("P");
            m_Model.Connect(m_Model.AddProcess("A"), p);
            m_Model.Connect(p, m_Model.AddProcess("Boiler", "K1"));
            // Two neighbours named Boiler with different keys pass validation. Adding a third
            // named Boiler with K1 duplicates a name and key pair and gives the warning.
            m_Model.Connect(p, m_Model.AddProcess("Boiler", "K2"));
            var processInfo = new ProcessInfo(FakeModel.Id, p);
            Assert.Equal(ValidationSeverity.OK, m_Service.Validate(SplitOperation.Id, processInfo, SpecificationDirection.ToOutput).Severity);

            m_Model.Connect(p, m_Model.AddProcess("Boiler", "K1"));

            var result = m_Service.Validate(SplitOperation.Id, processInfo, SpecificationDirection.ToOutput);
            Assert.Equal(ValidationSeverity.Warning, result.Severity);
            Assert.Equal(Resources.NonUniqueOutgoingProcessKeyWarningText, result.Message);
        }

        [Fact]
        public void ProcessSpecifiedRemovesTheStoredOperation()
        {
            var p = m_Model.AddProcess("P");
            ValidateAndSave(new IgnoreConfiguration(FakeModel.Id, p, SpecificationDirection.ToOutput));
            // The dispatcher takes a factory that returns its handlers. The handler here receives
            // the model, through which it deletes the stored operation.
            var dispatcher = new DomainEventDispatcher(() => new object[] { new RemoveProcessOperationWhenProcessSpecified(m_Model) });

            dispatcher.Dispatch(new ProcessSpecified(FakeModel.Id, p));

            Assert.False(m_Model.Operations.ContainsKey(p));
        }
    }
}
