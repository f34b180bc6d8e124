/*
 * Widget raises a changing notice and then a changed notice with the old and new value whenever
 * Name is set. RecordingListener stores each created item and each updated property name in static
 * lists. WidgetFactory creates widgets and hands them the factory's message bus, and
 * WidgetNameRule reports a widget that has no name. Every attribute ties its type to
 * TestBundle.Id.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel.Default;
using Ixvivex.DomainModel.MessageBus;

// The test assembly is a bundle: a domain type with its instance factory and builder, a
// domain model listener and a consistency rule, registered as the program's bundles do.
namespace Ixvivex.DomainModel.Tests
{
    public static class TestBundle
    {
        /// <summary>
        /// Each registration attribute in this file passes this value as its bundle argument.
        /// </summary>
        public const string Id = "ixvivex.domainModel.tests";
    }

    public interface IWidget : IDomainBase
    {
        string Name { get; set; }
    }

    [DomainType("ixvivex.domainModel.tests.widget", TestBundle.Id, typeof(IWidget), typeof(Widget))]
    public class Widget : DomainBase, IWidget
    {
        private string m_Name;

        public string Name
        {
            get { return m_Name; }
            // The changing notice goes out before the field is written, and the old value is kept
            // for the changed notice. For example, setting "a" over null raises changing(null,
            // "a") and then changed(null, "a").
            set
            {
                RaisePropertyChanging("Name", m_Name, value);
                string oldValue = m_Name;
                m_Name = value;
                RaisePropertyChanged("Name", oldValue, value);
            }
        }
    }

    public interface IWidgetFactory : IDomainInstanceFactory
    {
    }

    [DomainInstanceFactory("ixvivex.domainModel.tests.widgetFactory", TestBundle.Id, typeof(IWidgetFactory), typeof(WidgetFactory))]
    public class WidgetFactory : IWidgetFactory
    {
        public Type DomainType
        {
            get { return typeof(Widget); }
        }

        public Type InterfaceType
        {
            get { return typeof(IWidget); }
        }

        public object CreateInstance(object[] args)
        {
            // The name comes from args[0]. Empty args throw IndexOutOfRangeException and a
            // non-string first argument throws InvalidCastException. The bus is the factory's own
            // property, so it must be set before creation or the widget gets null.
            return new Widget { Name = (string)args[0], MessageBus = MessageBus };
        }

        public object CreateInstanceWithDefaults()
        {
            // The default name "Widget" is non-empty, so WidgetNameRule reports nothing for it.
            return new Widget { Name = "Widget", MessageBus = MessageBus };
        }

        public IDomainInstancePreparer InstancePreparer { get; set; }

        public IMessageBus MessageBus { get; set; }

        public IDomainModelStore DomainModelStore { get; set; }
    }

    [DomainInstanceBuilder("ixvivex.domainModel.tests.widgetBuilder", TestBundle.Id, typeof(IDomainInstanceBuilder), typeof(WidgetBuilder))]
    public class WidgetBuilder : DomainInstanceBuilder<IWidget>
    {
    }

    [DomainModelListener(ListenerId, TestBundle.Id, typeof(RecordingListener))]
    public class RecordingListener : DomainModelListener
    {
        public const string ListenerId = "ixvivex.domainModel.tests.listener";

        /// <summary>
        /// Both lists are static and nothing here clears them, so they pile up across every
        /// listener instance and every test in the process.
        /// </summary>
        public static readonly List<object> Created = new List<object>();

        public static readonly List<string> Updated = new List<string>();

        public override string Id
        {
            get { return ListenerId; }
        }

        public override void ItemCreated(object sender, ItemCreatedEventArgs args)
        {
            Created.Add(args.Item);
        }

        public override void ItemUpdated(object sender, ItemUpdatedEventArgs args)
        {
            Updated.Add(args.UpdateProperty);
        }
    }

    [ConsistencyValidationRule("ixvivex.domainModel.tests.widgetNameRule", TestBundle.Id, typeof(WidgetNameRule))]
    public class WidgetNameRule : IConsistencyValidationRule
    {
        public int OrderIndex
        {
            get { return 0; }
        }

        public bool CanExecute(object target, params DomainModelConsistencyValidationContext[] context)
        {
            // Execute casts without checking, so it relies on this test having passed first.
            return target is IWidget;
        }

        public IEnumerable<ConsistencyValidationResult> Execute(ILog log, object target, params DomainModelConsistencyValidationContext[] context)
        {
            // A null or empty name yields one error and any other name yields nothing. For
            // example, "" gives one result and "Widget" gives none.
            if (string.IsNullOrEmpty(((IWidget)target).Name))
                yield return new ConsistencyValidationResult { Severity = Severity.Error, Message = "A widget needs a name." };
        }
    }
}
