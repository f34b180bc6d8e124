/*
 * Wraps one configured status handler with its priority parsed into an integer, for StatusService
 * to order and call. The handler itself is either given to the constructor or built on the first
 * Handle call through the object builder from the configured Implementation string. Disposing the
 * handle disposes that handler if it exists and implements IDisposable.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime.Common;
using Ixvivex.Core.Runtime.IoC;

namespace Ixvivex.Core.Runtime.Internal {

	internal sealed class StatusHandlerHandle : IndexedNamedHandleObject, IDisposable{
		private IStatusHandler m_HandlerInstance;
		private readonly IObjectBuilderService m_Builder;
		private readonly StatusHandlerConfiguration m_Cfg;

		#region Variables

		/// <summary>
		/// "The priority of the handler: 'dominant' (-1), 'fallback' (MaxValue), 'standard' (all other)".
		/// </summary>
		private const string PriorityPropertyName = "Priority";
		private const string PriorityXmlPropertyName = "Priority";
		private const Int32 PriorityDefaultPropertyValue = 0;

		private int m_Priority;
		private bool m_Disposed;
		#endregion

		/// <summary>
		/// cfg is dereferenced in the base call before builder is checked. A priority that
		/// Int32.TryParse rejects, such as "high", null or "99999999999", throws
		/// PlatformConfigurationException, while "-1" or "10" is accepted.
		/// </summary>
		internal StatusHandlerHandle(IObjectBuilderService builder, StatusHandlerConfiguration cfg)
			: base(cfg.StatusHandlerId) {
			if (builder == null) throw new ArgumentNullException("builder");

			int priority;
			// from configuration xml attribute into a variable
			if (Int32.TryParse(cfg.Priority, out priority)) {
				m_Priority = priority;
			}
			else {
				throw new PlatformConfigurationException(
					string.Format("StatusHandlerConfiguration with id {0} has no valid Priority", cfg.StatusHandlerId));
			}

			m_Builder = builder;
			m_Cfg = cfg;

			Name = m_Cfg.Name;
			Description = m_Cfg.Description;
		}

		/// <summary>
		/// m_Builder stays null on this path. That is fine because the handler instance is already
		/// set and non-null, so Handle never needs to build one.
		/// </summary>
		internal StatusHandlerHandle(StatusHandlerConfiguration cfg, IStatusHandler instance)
			: base(cfg.StatusHandlerId) {
			if (instance == null) throw new ArgumentNullException("instance");

			int priority;
			// from configuration xml attribute into a variable
			if (Int32.TryParse(cfg.Priority, out priority)) {
				m_Priority = priority;
			}
			else {
				throw new PlatformConfigurationException(
					string.Format("StatusHandlerConfiguration with id {0} has no valid Priority", cfg.StatusHandlerId));
			}

			m_HandlerInstance = instance;
			m_Cfg = cfg;

			Name = m_Cfg.Name;
			Description = m_Cfg.Description;
		}

		#region Properties
		/// <summary>
		/// Gets / sets the Priority.
		/// </summary>
		[XmlElement(PriorityXmlPropertyName)]
		[DefaultValue(PriorityDefaultPropertyValue)]
		[Category("")]
		[Browsable(true)]
		[ReadOnly(false)]
		[Description("Gets / sets the Priority.")]
		public Int32 Priority {
			get{ return m_Priority; }
			// The change notification is raised only when the value actually differs.
			set {
				if (m_Priority != value) {
					m_Priority = value;
					OnPropertyChanged(PriorityPropertyName);
				}
			}
		}

		#endregion

		#region IEBXmlSerializable

		protected override string GetXmlSchemaNamespace() {
			throw new NotSupportedException();
		}

		protected override String GetXmlTypeName() {
			throw new NotSupportedException();
		}

		protected override String GetXmlElementName() {
			throw new NotSupportedException();
		}

		protected override XmlSchema GetXmlSchema() {
			throw new NotSupportedException();
		}
		#endregion

		#region public methods

		public bool Handle(IStatus status) {
			// If the builder throws DependencyResolutionException, the handle reports the status
			// as unhandled and m_HandlerInstance stays null, so the next Handle call tries to
			// build again. Any other build error is logged and rethrown to the caller.
			if (m_HandlerInstance == null) {
				try {
					m_HandlerInstance = m_Builder.BuildTransient<IStatusHandler>(m_Cfg.Implementation);
				}
				catch (DependencyResolutionException) {
					// not possible to get from container, it is not the status handler we looking for
					return false;
				}
				catch (Exception ex) {
					string msg = String.Format("Failed to build the IStatusHandler with the id '{0}'. It might be broken. Please review the implementation.", m_Cfg.StatusHandlerId);
					Log.Error(msg, ex);
                     throw;
				}
			}
		
				
			return m_HandlerInstance.Handle(status);
		}

		public override string ToString() {
			// For example, priority 5, id "h1" and implementation "My.Handler" give "[5] h1
			// (My.Handler)".
			return string.Format("[{0}] {1} ({2})", Priority, Id, m_Cfg.Implementation);
		}
		#endregion

			#region Implementation of IDisposable

		public void Dispose() {
			// The flag makes a second Dispose call do nothing. A handler that was never built has
			// nothing to dispose.
			if (m_Disposed)
				return;

			m_Disposed = true;
			var disposable = m_HandlerInstance as IDisposable;
			if (disposable != null)
				disposable.Dispose();

		}
		#endregion
	}
}
