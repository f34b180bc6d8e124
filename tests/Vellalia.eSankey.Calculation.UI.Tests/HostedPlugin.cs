/*
 * Shared setup for the UI tests. It builds an InMemoryDocument with two unit types, two entries,
 * three processes, two arrows and one manual 100 kg water flow. That document is wrapped in an
 * InMemoryPluginHost with a Form, and a CalculationPlugin is initialised on it with an
 * EventRecorder registered in its container. Tests run actions through Run the way the host does,
 * read computed flows back through ComputedFlow and inspect the events the recorder collected.
 * RunWithDialogs puts a test on an STA thread with a WinForms timer that answers modal dialogs,
 * and rethrows any failure on the calling thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CalculationHostExample;
using Castle.MicroKernel.Registration;
using Vellalia.Core;
using Vellalia.Core.Application;
using Vellalia.eSankey.Calculation.Application;
using Vellalia.eSankey.Calculation.UI.Calculation;
using Vellalia.eSankey.Calculation.UI.Integration;
using Vellalia.eSankey.Plugin.Contract.UserInterface.Actions;
using Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents;
using CalculationIds = Vellalia.eSankey.Calculation.DomainModel;

namespace Vellalia.eSankey.Calculation.UI.Tests
{
    /// <summary>
    /// The example host's document (a supply that delivers 100 kg of water to a mixer, which
    /// passes flows on to a customer) with the plug-in loaded into it, and the application events
    /// the plug-in dispatched.
    /// </summary>
    internal sealed class HostedPlugin : IDisposable
    {
        /// <summary>
        /// The document is fully built before the host wraps it. The recorder is registered in the
        /// plug-in's container before Initialize is called.
        /// </summary>
        public HostedPlugin()
        {
            Document = new InMemoryDocument();
            Mass = Document.AddUnitType("Mass", "kg");
            Energy = Document.AddUnitType("Energy", "kWh");
            Water = Document.AddEntry("Water", Mass, "#1E90FF");
            Electricity = Document.AddEntry("Electricity", Energy, "#FFD700");
            Supply = Document.AddProcess("Supply");
            Mixer = Document.AddProcess("Mixer");
            Customer = Document.AddProcess("Customer");
            SupplyToMixer = Document.Connect(Supply, Mixer, "Supply to mixer");
            MixerToCustomer = Document.Connect(Mixer, Customer, "Mixer to customer");
            // This is the only manual flow, and the reset test relies on finding exactly one.
            Document.AddFlow(SupplyToMixer, Water, 100);

            Window = new Form();
            Host = new InMemoryPluginHost(Document, Window);
            Plugin = new CalculationPlugin();
            Plugin.Container.Register(Component.For<EventRecorder>());
            Plugin.Initialize(Host);
        }

        public InMemoryDocument Document { get; }
        public InMemoryDocument.UnitType Mass { get; }
        public InMemoryDocument.UnitType Energy { get; }
        public InMemoryDocument.Entry Water { get; }
        public InMemoryDocument.Entry Electricity { get; }
        public InMemoryDocument.Process Supply { get; }
        public InMemoryDocument.Process Mixer { get; }
        public InMemoryDocument.Process Customer { get; }
        public InMemoryDocument.Arrow SupplyToMixer { get; }
        public InMemoryDocument.Arrow MixerToCustomer { get; }
        public Form Window { get; }
        public InMemoryPluginHost Host { get; }
        public CalculationPlugin Plugin { get; }

        /// <summary>
        /// This is the model id that the plug-in's repositories use for this document, built from
        /// the document id's string form.
        /// </summary>
        public ModelId ModelId => new ModelId(Document.Id.ToString());

        /// <summary>
        /// Reads the Events list of the recorder resolved from the plug-in's container.
        /// </summary>
        public List<ApplicationEvent> Events => Plugin.Container.Resolve<EventRecorder>().Events;

        public T Resolve<T>()
        {
            return Plugin.Container.Resolve<T>();
        }

        /// <summary>
        /// Converts the host's id to the calculation id by parsing its string form as a Guid.
        /// Guid.Parse throws a FormatException if that string is not a Guid.
        /// </summary>
        public static CalculationIds.Processes.ProcessId Id(InMemoryDocument.Process process) => new CalculationIds.Processes.ProcessId(Guid.Parse(process.Id.ToString()));

        public static CalculationIds.Entries.EntryId Id(InMemoryDocument.Entry entry) => new CalculationIds.Entries.EntryId(Guid.Parse(entry.Id.ToString()));

        /// <summary>
        /// Runs the plug-in's action with the given id as the host does, for the document and the
        /// given process.
        /// </summary>
        public ActionResult Run(string actionId, InMemoryDocument.Process process = null)
        {
            // Flattens the top-level elements with their direct children only, treating null
            // children as none. First throws if no element's action has the id.
            var element = Plugin.GetManager<IActionManager>().GetActionElements()
                .SelectMany(e => new[] { e }.Concat(e.Children ?? new ActionElement[0]))
                .First(e => e.Action != null && e.Action.Id.ToString() == actionId);
            // The document id is always passed, and the process id is added only when a process is
            // given.
            var parameters = new Dictionary<string, object> { { ActionParameterKeys.Document, Document.Id } };
            if (process != null)
            {
                parameters.Add(ActionParameterKeys.ProcessId, process.Id);
            }
            return element.Action.Execute(new ActionParameterContainer(element, parameters));
        }

        public double ComputedFlow(InMemoryDocument.Arrow arrow, InMemoryDocument.Entry entry)
        {
            // Single throws unless there is exactly one computed flow for this arrow and entry.
            return Document.Flows.Single(f => f.Source == Vellalia.eSankey.Plugin.Contract.DomainModel.Source.Computed && f.ArrowId == arrow.Id && f.EntryId == entry.Id).Quantity.Quantity;
        }

        public void Dispose()
        {
            // The plug-in is disposed before the window that the host was given.
            Plugin.Dispose();
            Window.Dispose();
        }

        /// <summary>
        /// Runs a test on a thread of its own, as a window's owner thread, and answers the modal
        /// dialogs it opens through the given handler, which is asked on every tick until it
        /// returns true.
        /// </summary>
        public static void RunWithDialogs(System.Action test, Func<bool> answerDialog = null)
        {
            // Written on the test thread and read after Join, then rethrown on the caller's
            // thread.
            Exception failure = null;
            var thread = new Thread(() =>
            {
                // A WinForms timer ticks only while this thread pumps messages. That happens while
                // a modal dialog is open, because the test code itself blocks the thread. The
                // timer asks the handler every 100 ms.
                using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    if (answerDialog != null)
                    {
                        timer.Tick += (sender, args) =>
                        {
                            try
                            {
                                // Once the handler returns true the timer stops, and later dialogs
                                // on this thread are no longer answered.
                                if (answerDialog())
                                {
                                    timer.Stop();
                                }
                            }
                            catch (Exception exception)
                            {
                                failure = exception;
                                timer.Stop();
                            }
                        };
                        timer.Start();
                    }
                    try
                    {
                        test();
                    }
                    catch (Exception exception)
                    {
                        // A failure recorded by the dialog handler is kept in preference to the
                        // test's own exception.
                        failure = failure ?? exception;
                    }
                }
            });
            // WinForms windows and modal dialogs need a single-threaded apartment, which must be
            // set before Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
            {
                // The thread's exception becomes the inner exception, so the original message and
                // stack trace survive.
                throw new Exception("The test failed on its thread.", failure);
            }
        }
    }

    /// <summary>
    /// Records the application events about calculations.
    /// </summary>
    [IoC]
    public class EventRecorder : IApplicationEventHandler<Calculated>, IApplicationEventHandler<UnitTypeMismatchDetected>,
        IApplicationEventHandler<CalculatedFlowCreationFailed>
    {
        /// <summary>
        /// Holds every subscription so that Dispose can end them.
        /// </summary>
        private readonly List<IDisposable> m_Subscriptions = new List<IDisposable>();

        public List<ApplicationEvent> Events { get; } = new List<ApplicationEvent>();

        /// <summary>
        /// Each SetSubscription overload appends its events to the one Events list, so events of
        /// all three types stay in arrival order.
        /// </summary>
        public void SetSubscription(IObservable<Calculated> observable)
        {
            m_Subscriptions.Add(observable.Subscribe(Events.Add));
        }

        public void SetSubscription(IObservable<UnitTypeMismatchDetected> observable)
        {
            m_Subscriptions.Add(observable.Subscribe(Events.Add));
        }

        public void SetSubscription(IObservable<CalculatedFlowCreationFailed> observable)
        {
            m_Subscriptions.Add(observable.Subscribe(Events.Add));
        }

        public void Dispose()
        {
            m_Subscriptions.ForEach(s => s.Dispose());
        }
    }
}
