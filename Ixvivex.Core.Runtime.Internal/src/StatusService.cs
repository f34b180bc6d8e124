/*
 * Forwards each status to a list of handler handles in ascending priority order until one of them
 * returns true. On PlatformInitialized the list is filled from the XML configurations of the
 * "ixvivex.core.runtime.statusHandlers" extensions, and AddHandler can add more entries at any
 * time. The list is re-sorted after every addition. StopCore disposes all handles and empties the
 * list.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime.Common;

namespace Ixvivex.Core.Runtime.Internal {

	/// <summary>
	/// IStatusService implementation that handles the status forwarding.
	/// </summary>
	[Service(typeof (IStatusService), typeof (StatusService), "ixvivex.core.runtime.statusService", "ixvivex.core.runtime.internal", Name="Status Service")]
    [LabelDecorator("statusService.labeler", IconId = "defaulticons.service.png" )]
    internal sealed class StatusService : Service, IStatusService, IPlatformLifecycleAware {
		public const string OriginalName = "Status Service";
		private readonly IExtensionRegistry m_ExtensionRegistry;
		private readonly IObjectBuilderService m_BuilderService;
        private readonly List<StatusHandlerHandle> m_HandlerHandles = new List<StatusHandlerHandle>();

		public StatusService(IObjectBuilderService objectBuilder, IExtensionRegistry extensionRegistry) {
			m_BuilderService = objectBuilder;
			m_ExtensionRegistry = extensionRegistry;
		}

        #region Hierarchy properties

        [HierarchyDecoratorCategory("Handler Handles - [priority] id (implementation)", "handlerHandles")]
        private List<StatusHandlerHandle> HandlerHandles {
            get { return m_HandlerHandles; }
        }
        #endregion

        #region Implementation of IStatusService

		/// <summary>
		/// A status that no handler claims, or one sent while the list is empty, is simply dropped.
		/// </summary>
		public void HandleStatus(IStatus status) {
			if (status == null) {
                throw new ArgumentNullException("status");
            }

			foreach (StatusHandlerHandle handle in HandlerHandles) {
				if (handle.Handle(status))
					return;
			}
		}

        /// <summary>
        /// Constructing the configuration and the handle can throw for an empty id, an empty
        /// priority or one that does not parse. In that case nothing is added to the list.
        /// </summary>
        public void AddHandler(string id, string name, string description, string priority, string implementation) {
            StatusHandlerConfiguration cfg = new StatusHandlerConfiguration(id, name, description, priority, implementation);
            AddHandlerConfiguration(cfg);
            SortHandlers();
        }

        public void AddHandler(string id, string name, string description, string priority, IStatusHandler instance)
        {
            // The instance's full type name is stored only as the Implementation text, and is
            // shown by the handle's ToString. A null instance fails at GetType before anything is
            // added.
            StatusHandlerConfiguration cfg = new StatusHandlerConfiguration(id, name, description, priority, instance.GetType().FullName);
            AddHandlerConfigurationWithInstance(cfg, instance);
            SortHandlers();
        }

        public void RemoveHandler(string id) {
            // Duplicate ids are not prevented when handlers are added, so every handle with a
            // matching id is removed.
            m_HandlerHandles.RemoveAll(delegate(StatusHandlerHandle h) {return h.Id == id;} );
        }
        #endregion

        #region private methods

        private void AddHandlerConfiguration(StatusHandlerConfiguration cfg) {
            // create new StatusHandlerConfigurationHandle
            StatusHandlerHandle handle = new StatusHandlerHandle(m_BuilderService, cfg);
            m_HandlerHandles.Add(handle);
        }

        private void AddHandlerConfigurationWithInstance(StatusHandlerConfiguration cfg, IStatusHandler instance) {
            // create new StatusHandlerConfigurationHandle
            StatusHandlerHandle handle = new StatusHandlerHandle(cfg, instance);
            m_HandlerHandles.Add(handle);
        }

        /// <summary>
        /// List.Sort is not stable, so handles with equal priority may change their relative order
        /// after any sort.
        /// </summary>
        private void SortHandlers() {
            // ascending sorting (-1 is the dominant handler, int.Maxvalue the lowest)
            m_HandlerHandles.Sort(CompareStatusHandlerHandleByPriority);
        }

        /// <summary>
        /// For example, priorities 5, -1, int.MaxValue and 0 sort to -1, 0, 5, int.MaxValue. Values
        /// are compared directly rather than subtracted.
        /// </summary>
        private static int CompareStatusHandlerHandleByPriority(StatusHandlerHandle first, StatusHandlerHandle second) {
            if (first.Priority < second.Priority) {
			    return -1;
		    }
            if (first.Priority == second.Priority) {
			    return 0;
		    }
            return 1;
        }

        #endregion
        public void PlatformInitialized() {
            // All configurations are added first and sorted once at the end. An invalid priority
            // in any configuration throws here and stops the loading of the rest.
            foreach (IExtension ext in m_ExtensionRegistry.GetExtensions("ixvivex.core.runtime.statusHandlers")) {
                foreach (StatusHandlerConfiguration cfg in ext.BuildConfigurationsFromXml<StatusHandlerConfiguration>()) {
                    AddHandlerConfiguration(cfg);
                }
            }
            SortHandlers();
        }

        /// <summary>
        /// The handles are disposed before the list is cleared, and the base class is stopped last.
        /// </summary>
        protected override void StopCore() {
			foreach (StatusHandlerHandle handle in HandlerHandles) {
				handle.Dispose();
			}
			m_HandlerHandles.Clear();
			base.StopCore();
		}
	}

}
