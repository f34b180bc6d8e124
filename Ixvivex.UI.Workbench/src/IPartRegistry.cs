using System;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// Implements a part registry that keeps track of parts objects in the workbench. Parts are instances of extensions to the extension point
    /// <code>views</code>.
    /// </summary>
    public interface IPartRegistry
    {
        /// <summary>
        /// Gets an array of <see cref="IWorkbenchViewPart">workbench parts</see> managed by this registry and
        /// hence the workbench.
        /// </summary>
        IWorkbenchPart[] Parts { get; }

        /// <summary>
        /// Gets parts of the given type id. If the part supports to have multiple instances,
        /// all instances of this type are returned. An empty array is returned if this type
        /// is not present.
        /// </summary>
        /// <param name="typeId">The type id of the view to get instances for.</param>
        /// <returns>An array of view part instances. Never <code>null</code> but possibly empty.</returns>
        IWorkbenchPart[] GetActivePartsByTypeId(string typeId);

        /// <summary>
        /// Tries to get the view with the given instance id. If no view exists with the given
        /// id <code>false</code> is returned.
        /// </summary>
        /// <param name="partId">Instance id of the view.</param>
        /// <param name="part">Returns the view part instance, if it exists, <code>null</code> otherwise.</param>
        /// <returns>True if a view with the given instance id exists, <code>false</code> otherwise.</returns>
        bool TryGetPartByInstanceId(string partId, out IWorkbenchPart part);

        /// <summary>
        /// Registers a listener for parts of the given type id.
        /// </summary>
        /// <param name="listener">The listener to register.</param>
        /// <param name="partTypeId">The type id of the part to register the listener for.</param>
        void AddPartListener(EventHandler<WorkbenchPartEventArgs> listener, string partTypeId);

        /// <summary>
        /// Registers a listener for all parts.
        /// </summary>
        /// <param name="listener">The listener to register.</param>
        void AddPartListener(EventHandler<WorkbenchPartEventArgs> listener);

        /// <summary>
        /// Checks whether a listener is registered for the part with the given id.
        /// </summary>
        /// <param name="listener">The listener to check.</param>
        /// <param name="partTypeId">The id of the part to check the listener for.</param>
        /// <returns>True if the listener is registered, false otherwise.</returns>
        bool Contains(EventHandler<WorkbenchPartEventArgs> listener, string partTypeId);

        /// <summary>
        /// Checks whether a listener is registered with any part.
        /// </summary>
        /// <param name="listener">The listener to check.</param>
        /// <returns>True if the listener is registered with any part, false otherwise.</returns>
        bool Contains(EventHandler<WorkbenchPartEventArgs> listener);

        /// <summary>
        /// Removes a listener from all parts.
        /// </summary>
        /// <param name="listener">The listener to remove.</param>
        /// <param name="partTypeId">The id of the part to remove the listener from.</param>
        void RemovePartListener(EventHandler<WorkbenchPartEventArgs> listener, string partTypeId);

        /// <summary>
        /// Removes a listener from the part with the given id.
        /// </summary>
        /// <param name="listener">The listener to remove.</param>
        void RemovePartListener(EventHandler<WorkbenchPartEventArgs> listener);

        /// <summary>
        /// Checks wether the given view part instance is managed by this part registry.
        /// </summary>
        /// <param name="part">The view part instance to check.</param>
        /// <returns><code>true</code> if the given view instance is managed by this part registry.</returns>
        bool Contains(IWorkbenchPart part);

        /// <summary>
        /// Checks whether there is a <code>single instance</code> definition for the given part type id.
        /// </summary>
        /// <param name="partTypeId">The part type id to check.</param>
        /// <returns><code>true</code> if such a single instance definition exists.</returns>
        bool IsSinglePartType(string partTypeId);

        /// <summary>
        /// Returns true if the part, either contributed or page type, exists and is used as well.
        /// </summary>
        /// <param name="partId">The part id, likely the extension id, to check.</param>
        /// <returns><code>true</code> if the part exists in this registy and is used, <code>false</code> otherwise.</returns>
        bool IsPartActive(string partId);

        /// <summary>
        /// Gets the part associated with the given part type id.
        /// </summary>
        /// <param name="partTypeId">The type id of the part to get.</param>
        /// <returns>An <see cref="IViewPart"/> for the part or <see cref="IPagePart"/> for the part or <code>null</code> if not existing.</returns>
        TWorkbenchPart Get<TWorkbenchPart>(string partTypeId) where TWorkbenchPart : IWorkbenchPart;

        /// <summary>
        /// Gets the part mathing the given adaptee.
        /// <seealso cref="Get{TWorkbenchPart}(System.Type)"/>
        /// </summary>
        TWorkbenchPart Get<TWorkbenchPart>(object adaptee) where TWorkbenchPart : IWorkbenchPart;

        /// <summary>
        /// Gets the part associated with the given type or a subclass of the given type.
        /// </summary>
        /// <param name="adaptee">Type or an instance of a type of the part to get.</param>
        TWorkbenchPart Get<TWorkbenchPart>(Type adaptee) where TWorkbenchPart : IWorkbenchPart;

        /// <summary>
        /// Gets the <see cref="IWorkbenchPart"/> whose adaptee type is TAdaptee or inherits
        /// from TAdaptee. Returns <code>null</code> if no part or more than one part are found.
        /// </summary>
        /// <returns>Returns the part or <code>null</code>.</returns>
        TWorkbenchPart Get<TWorkbenchPart, TAdaptee>()
            where TWorkbenchPart : IWorkbenchPart;

        /// <summary>
        /// Tries to get the part associated with the given part type id.
        /// For example: <code>IWorkbenchPart part; [bool b = ] TryGet(SomeIViewPart.TypeId, out part);</code>
        /// </summary>
        /// <param name="partTypeId">The type id of the view to get.</param>
        /// <param name="part">Returns the active part of the given type or <code>null</code> if no such part is present.</param>
        /// <returns>Indicates whether a part could be retrieved.</returns>
        bool TryGet(string partTypeId, out IWorkbenchPart part);

        /// <summary>
        /// Gets the part mathing the given adaptee.
        /// <seealso cref="TryGet(System.Type,out IWorkbenchPart)"/>
        /// </summary>
        bool TryGet(object adaptee, out IWorkbenchPart part);

        /// <summary>
        /// Gets the part associated with the given type or a subclass of the given type.
        /// </summary>
        /// <param name="adaptee">Type or an instance of a type of the part to get.</param>
        /// <param name="part">Returns the part of the given type</param>
        /// <returns></returns>
        bool TryGet(Type adaptee, out IWorkbenchPart part);

        /// <summary>
        /// Gets the <see cref="IWorkbenchPart"/> whose adaptee type is TAdaptee or inherits
        /// from TAdaptee. Returns <code>null</code> if no part or more than one part are found.
        /// </summary>
        /// <param name="part">Returns the view with the given TAdaptee type if it exists.</param>
        /// <returns><code>true</code> if it view exists.</returns>
        bool TryGet<TAdaptee>(out IWorkbenchPart part);

        /// <summary>
        /// Is raised when a view part type has been created.
        /// </summary>
        event EventHandler<PartCreatedEventArgs> PartCreated;
    }
}
