/*
 * Declares .NET interop types for a COM scripting-host component: coclass wrappers whose extern
 * methods are forwarded to the COM objects named by their Guid attributes, the interfaces those
 * wrappers implement, two enums passed across the boundary, and an event provider that looks up
 * the helper's connection point. The factory returns helpers chosen by language name or enum
 * value. A helper takes named objects through AddGlobalNamedItem, then parses or runs code. Each
 * run returns a bool and fills the result, message, HRESULT and error kind through out parameters.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Collections;
namespace ActiveScriptProxy
{
	/// <summary>
	/// Event sink with no class interface of its own, so COM only sees the event interface it
	/// implements.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class IActiveScriptHostHelperEvents_SinkHelper : IActiveScriptHostHelperEvents
	{
		/// <summary>
		/// Connection cookie for this sink, zero until a value is stored.
		/// </summary>
		public int m_dwCookie;
		internal IActiveScriptHostHelperEvents_SinkHelper()
		{
			m_dwCookie = 0;
		}
	}
	internal sealed partial class IActiveScriptHostHelperEvents_EventProvider : IActiveScriptHostHelperEvents_Event, IDisposable
	{
		/// <summary>
		/// Set by the constructor; Init queries it for the event connection point.
		/// </summary>
		private UCOMIConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Created empty by Init, so it stays null until Init has run.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		private UCOMIConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Must run before m_ConnectionPoint or m_aEventSinkHelpers are read, because the
		/// constructor only stores the container.
		/// </summary>
		private void Init()
		{
			UCOMIConnectionPoint tmp = null;
			// Interface ID of the event interface, given as raw bytes and passed by ref to
			// FindConnectionPoint.
			Guid tmp2 = new Guid(new byte[] {
				0x67, 0x25, 0xe4, 0x6a, 0x2, 0xe6, 0xd3, 0x44, 0xa4, 0xba, 
				0x5b, 0xaf, 0x13, 0xa3, 0x26, 0xff });
			m_ConnectionPointContainer.FindConnectionPoint(ref tmp2, out tmp);
			m_ConnectionPoint = tmp;
			m_aEventSinkHelpers = new ArrayList();
		}
		/// <summary>
		/// The cast throws InvalidCastException if the object does not implement
		/// UCOMIConnectionPointContainer.
		/// </summary>
		public IActiveScriptHostHelperEvents_EventProvider(object container)
		{
			m_ConnectionPointContainer = (UCOMIConnectionPointContainer)container;
		}
		public void Dispose()
		{
			// Invokes Finalize through reflection on this instance, so the finalization work runs
			// now rather than on the finalizer thread.
			typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
			// Keeps the garbage collector from running finalization a second time after Dispose
			// has done it.
			GC.SuppressFinalize(this);
		}
	}
	// CoClass: ActiveScriptEngineRegistry
	[ComImport]
	[TypeLibType(((System.Int16)(2)))]
	[Guid("F02DA8A9-45AF-4762-96EF-38160E12A68A")]
	[ClassInterface(ClassInterfaceType.None)]
	public class ActiveScriptEngineRegistryClass : IActiveScriptEngineRegistry, ActiveScriptEngineRegistry
	{
		[DispId(201)]
		public virtual extern bool IsRegisteredLanguageName([MarshalAs(UnmanagedType.BStr), In] string Name);
		/// <summary>
		/// Returns the class Guid registered for the language name; the DispIds here match those on
		/// IActiveScriptEngineRegistry.
		/// </summary>
		[DispId(202)]
		public virtual extern Guid GetGuidForLanguageName([MarshalAs(UnmanagedType.BStr), In] string Name);
	}
	// CoClass: ActiveScriptHostHelper
	[ComImport]
	[ComSourceInterfaces("ActiveScriptProxy.IActiveScriptHostHelperEvents\0\0")]
	[TypeLibType(((System.Int16)(2)))]
	[Guid("A1586984-FDEA-4F03-B7B6-8213380DFDDD")]
	[ClassInterface(ClassInterfaceType.None)]
	public class ActiveScriptHostHelperClass : IActiveScriptHostHelper, ActiveScriptHostHelper, IActiveScriptHostHelperEvents_Event
	{
		/// <summary>
		/// Item is marshalled as IUnknown, so any COM-visible object can be handed to the script
		/// under Name.
		/// </summary>
		[DispId(202)]
		public virtual extern void AddGlobalNamedItem([MarshalAs(UnmanagedType.BStr), In] string Name, [MarshalAs(UnmanagedType.IUnknown), In] object Item);
		/// <summary>
		/// ScriptResult comes back as a VARIANT and ErrorCode as an HRESULT; ErrorType says which
		/// failure kind applies.
		/// </summary>
		[DispId(203)]
		public virtual extern bool ExecuteExpression([MarshalAs(UnmanagedType.BStr), In] string Code, [MarshalAs(UnmanagedType.Struct)] out object ScriptResult, [MarshalAs(UnmanagedType.BStr)] out string ErrorMsg, [MarshalAs(UnmanagedType.Error)] out int ErrorCode, out ExecutionErrorType ErrorType);
		[DispId(204)]
		public virtual extern bool ExecuteScript([MarshalAs(UnmanagedType.BStr), In] string Code, [MarshalAs(UnmanagedType.Struct)] out object ScriptResult, [MarshalAs(UnmanagedType.BStr)] out string ErrorMsg, [MarshalAs(UnmanagedType.Error)] out int ErrorCode, out ExecutionErrorType ErrorType);
		/// <summary>
		/// Same error reporting as ExecuteScript, but without a ScriptResult out parameter.
		/// </summary>
		[DispId(205)]
		public virtual extern bool ParseScript([MarshalAs(UnmanagedType.BStr), In] string Code, [MarshalAs(UnmanagedType.BStr)] out string ErrorMsg, [MarshalAs(UnmanagedType.Error)] out int ErrorCode, out ExecutionErrorType ErrorType);
		/// <summary>
		/// The return value is an HRESULT marshalled as a plain int, not thrown as an exception.
		/// </summary>
		[DispId(206)]
		[return: MarshalAs(UnmanagedType.Error)]
		public virtual extern int Close();
	}
	// CoClass: ActiveScriptHostHelperFactory
	[ComImport]
	[TypeLibType(((System.Int16)(2)))]
	[Guid("3581AB2C-3450-4ED3-A57D-DA2191C62CE3")]
	[ClassInterface(ClassInterfaceType.None)]
	public class ActiveScriptHostHelperFactoryClass : IActiveScriptHostHelperFactory, ActiveScriptHostHelperFactory
	{
		[DispId(201)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ActiveScriptHostHelper CreateHelperByLanguageName([MarshalAs(UnmanagedType.BStr), In] string Name);
		[DispId(202)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ActiveScriptHostHelper CreateHelperByLanguage([In] ActiveScriptLanguage Language);
	}
	/// <summary>
	/// Read-only error details; sCode and wCode are marshalled as HRESULT values.
	/// </summary>
	[ComImport]
	[Guid("CB4BF86D-6717-4073-BAA2-C39C55050B4E")]
	[TypeLibType(((System.Int16)(4160)))]
	public interface IActiveScriptError
	{
		[DispId(204)]
		string Description
		{
			[DispId(204)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
		[DispId(1)]
		string SourceLineText
		{
			[DispId(1)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
		[DispId(2)]
		int SourceLineNumber
		{
			[DispId(2)]
			get;
		}
		[DispId(3)]
		int SourceCharPosition
		{
			[DispId(3)]
			get;
		}
		[DispId(4)]
		int SourceContextCookie
		{
			[DispId(4)]
			get;
		}
		[DispId(5)]
		int sCode
		{
			[DispId(5)]
			[return: MarshalAs(UnmanagedType.Error)]
			get;
		}
		[DispId(6)]
		int wCode
		{
			[DispId(6)]
			[return: MarshalAs(UnmanagedType.Error)]
			get;
		}
	}
	/// <summary>
	/// Default is zero, so an uninitialized ActiveScriptLanguage value is Default.
	/// </summary>
	[Guid("2B203B98-776A-4A97-8E8B-F32C76FF4C22")]
	public enum ActiveScriptLanguage
	{
		Python = 1,
		VBScript = 2,
		JScript = 3,
		Perl = 4,
		Default = 0
	}
	/// <summary>
	/// eet_NoError is 2, not 0, so a zero or uninitialized value reads as eet_ParseError; test for
	/// eet_NoError explicitly.
	/// </summary>
	[Guid("D17AA874-422F-439E-A23F-D2DFF9874121")]
	public enum ExecutionErrorType
	{
		eet_ParseError = 0,
		eet_RuntimeError = 1,
		eet_NoError = 2,
		eet_ExpressionError = 3,
		eet_FatalError = 4
	}
	[ComImport]
	[TypeLibType(((System.Int16)(4160)))]
	[Guid("FFB3329B-EF5E-43C5-B2A2-ADC19CFB8C9A")]
	public interface IActiveScriptEngineRegistry
	{
		[DispId(201)]
		bool IsRegisteredLanguageName([MarshalAs(UnmanagedType.BStr), In] string Name);
		[DispId(202)]
		Guid GetGuidForLanguageName([MarshalAs(UnmanagedType.BStr), In] string Name);
	}
	/// <summary>
	/// The DispIds must stay equal to those on ActiveScriptHostHelperClass, because the coclass
	/// methods map onto these members.
	/// </summary>
	[ComImport]
	[Guid("4B7F060D-0F0E-4112-B7BA-CBB9382AA535")]
	[TypeLibType(((System.Int16)(4160)))]
	public interface IActiveScriptHostHelper
	{
		[DispId(202)]
		void AddGlobalNamedItem([MarshalAs(UnmanagedType.BStr), In] string Name, [MarshalAs(UnmanagedType.IUnknown), In] object Item);
		[DispId(203)]
		bool ExecuteExpression([MarshalAs(UnmanagedType.BStr), In] string Code, [MarshalAs(UnmanagedType.Struct)] out object ScriptResult, [MarshalAs(UnmanagedType.BStr)] out string ErrorMsg, [MarshalAs(UnmanagedType.Error)] out int ErrorCode, out ExecutionErrorType ErrorType);
		[DispId(204)]
		bool ExecuteScript([MarshalAs(UnmanagedType.BStr), In] string Code, [MarshalAs(UnmanagedType.Struct)] out object ScriptResult, [MarshalAs(UnmanagedType.BStr)] out string ErrorMsg, [MarshalAs(UnmanagedType.Error)] out int ErrorCode, out ExecutionErrorType ErrorType);
		[DispId(205)]
		bool ParseScript([MarshalAs(UnmanagedType.BStr), In] string Code, [MarshalAs(UnmanagedType.BStr)] out string ErrorMsg, [MarshalAs(UnmanagedType.Error)] out int ErrorCode, out ExecutionErrorType ErrorType);
		[DispId(206)]
		[return: MarshalAs(UnmanagedType.Error)]
		int Close();
	}
	/// <summary>
	/// Both methods return the coclass interface type marshalled as a COM interface pointer.
	/// </summary>
	[ComImport]
	[TypeLibType(((System.Int16)(4160)))]
	[Guid("8FBED982-293D-41A1-BCBC-78ACA2AFCECD")]
	public interface IActiveScriptHostHelperFactory
	{
		[DispId(201)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ActiveScriptHostHelper CreateHelperByLanguageName([MarshalAs(UnmanagedType.BStr), In] string Name);
		[DispId(202)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ActiveScriptHostHelper CreateHelperByLanguage([In] ActiveScriptLanguage Language);
	}
}
