/*
 * Declares COM interop types for an ActiveScriptProxy library: an IDispatch event interface with
 * no members, a .NET event interface that ComEventInterface ties to an event provider, the
 * provider's finalizer, and three interfaces that CoClass binds to creatable classes. The
 * finalizer unadvises each sink cookie held in m_aEventSinkHelpers on m_ConnectionPoint, then
 * clears the list and releases the connection point.
 */
using System;
using System.Runtime.InteropServices;
namespace ActiveScriptProxy
{
	[ComImport]
	[Guid("6AE42567-E602-44D3-A4BA-5BAF13A326FF")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeLibType(((System.Int16)(4096)))]
	public interface IActiveScriptHostHelperEvents
	{
	}
	/// <summary>
	/// The attribute has the runtime route event subscriptions on this interface through
	/// IActiveScriptHostHelperEvents_EventProvider.
	/// </summary>
	[ComEventInterface(typeof(IActiveScriptHostHelperEvents), typeof(IActiveScriptHostHelperEvents_EventProvider))]
	[TypeLibType(((System.Int16)(16)))]
	[ComVisible(false)]
	public interface IActiveScriptHostHelperEvents_Event
	{
	}
	internal sealed partial class IActiveScriptHostHelperEvents_EventProvider
	{
		/// <summary>
		/// Unadvises every sink and releases the connection point; runs from Dispose or the
		/// finalizer. The connection point exists only once Init has run.
		/// </summary>
		~IActiveScriptHostHelperEvents_EventProvider()
		{
			if (m_ConnectionPoint == null)
			{
				return;
			}
			foreach (IActiveScriptHostHelperEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
			{
				m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
			}
			m_aEventSinkHelpers.Clear();
			Marshal.ReleaseComObject(m_ConnectionPoint);
			// Nulling the field makes any later run stop at the null check, so sinks are not
			// unadvised twice.
			m_ConnectionPoint = null;
		}
	}
	/// <summary>
	/// With CoClass, C# code can write new ActiveScriptEngineRegistry(), which creates an
	/// ActiveScriptEngineRegistryClass.
	/// </summary>
	[ComImport]
	[Guid("FFB3329B-EF5E-43C5-B2A2-ADC19CFB8C9A")]
	[CoClass(typeof(ActiveScriptEngineRegistryClass))]
	public interface ActiveScriptEngineRegistry : IActiveScriptEngineRegistry
	{
	}
	[ComImport]
	[Guid("4B7F060D-0F0E-4112-B7BA-CBB9382AA535")]
	[CoClass(typeof(ActiveScriptHostHelperClass))]
	public interface ActiveScriptHostHelper : IActiveScriptHostHelper, IActiveScriptHostHelperEvents_Event
	{
	}
	[ComImport]
	[Guid("8FBED982-293D-41A1-BCBC-78ACA2AFCECD")]
	[CoClass(typeof(ActiveScriptHostHelperFactoryClass))]
	public interface ActiveScriptHostHelperFactory : IActiveScriptHostHelperFactory
	{
	}
}
