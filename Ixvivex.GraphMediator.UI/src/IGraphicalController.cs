using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Ixvivex.Core.Runtime;

namespace Ixvivex.GraphMediator.UI
{
    /// <summary>
    /// A controller that alters the logical nat depending on rule specification and update the graphical view according to that changes.
    /// </summary>
    /// <remarks>
    /// Preconditions: None
    /// Postconditions: returns an initializes instance
    /// </remarks>
    public interface IGraphicalController :
        IGraphNetEventListener, IDisposable,
        IConfigurable<IGraphNet>,
        IConfigurable<IGraphNetEditor>
    {
        #region Properties

        /// <summary>
        /// Gets the graph net editor for this <see cref="IGraphicalController"/>
        /// </summary>
        /// <value>The graph net editor.</value>
        IGraphNetEditor GraphNetEditor { get; }

        /// <summary>
        /// Gets the logical net this controller is for.
        /// </summary>
        /// <value>The graph net.</value>
        IGraphNet GraphNet { get; }

        #endregion Properties

        #region Logical Model

        /// <summary>
        /// Determines whether a node can be added at the <see cref="position"/>
        /// </summary>
        /// <param name="node">The node to add.</param>
        /// <param name="position">The position.</param>
        /// <param name="reson">if set to <c>true</c> [reson].</param>
        /// <returns>
        ///   <c>true</c> if this instance is [can add node] the specified node; otherwise, <c>false</c>.
        /// </returns>
        bool CanAddNode(object node, PointF position, out string reson);

        /// <summary>
        /// Adds a node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="position">The position.</param>
        IEnumerable<IGraphicalObject> AddNode(object node, PointF position);

        /// <summary>
        /// Determines whether this <see cref="IGraphicalController"/> instance can add the specified node to provided rectangle
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="rectangle">The rectangle.</param>
        /// <param name="reason">The reason.</param>
        /// <returns>
        ///   <c>true</c> if this instance can add node the specified node; otherwise, <c>false</c>.
        /// </returns>
        bool CanAddNode(object node, RectangleF rectangle, out string reason);

        /// <summary>
        /// Adds the specified node to the provided rectangle.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="rectangle">The rectangle.</param>
        IEnumerable<IGraphicalObject> AddNode(object node, RectangleF rectangle);

        /// <summary>
        /// Determines whether this controller can remove the specified <see cref="elements"/>.
        /// </summary>
        /// <param name="elements">The elements.</param>
        /// <returns>
        ///   <c>true</c> if this controller can remove the specified <paramref name="elements"/>; otherwise, <c>false</c>.
        /// </returns>
        bool CanRemoveElements(IEnumerable<object> elements);

        /// <summary>
        /// Removes the specified <see cref="elements"/> from the logical model.
        /// </summary>
        /// <param name="elements">The elements.</param>
        void RemoveElements(IEnumerable<object> elements);

        /// <summary>
        /// Determines whether this controller can execute the provided <see cref="args"/> to connect.
        /// </summary>
        /// <param name="args">The <see cref="ConnectArguments"/>.</param>
        /// <param name="reason">The reason why this instance cannot add.</param>
        /// <returns>
        ///   <c>true</c> if this controller can add the specified <paramref name="args"/>; otherwise, <c>false</c>.
        /// </returns>
        bool CanConnect(ConnectArguments args, out String reason);

        /// <summary>
        /// Executes the provided args to make a connection.
        /// </summary>
        /// <param name="args">The args.</param>
        IEnumerable<IGraphicalObject> Connect(ConnectArguments args);

        /// <summary>
        /// Determines whether this <see cref="IGraphicalController"/> instance can add an extension object to the specified rectangle.
        /// </summary>
        /// <param name="extensionObject">The extension object.</param>
        /// <param name="rectangle">The rectangle.</param>
        /// <returns>
        ///   <c>true</c> if this <see cref="IGraphicalController"/> instance can add extension object the specified extension object and rectangle; otherwise, <c>false</c>.
        /// </returns>
        bool CanAddExtensionObject(object extensionObject, RectangleF rectangle);

        /// <summary>
        /// Adds the extension object at the provided rectangle.
        /// </summary>
        /// <param name="extensionObject">The extension key.</param>
        /// <param name="graphicalObjectCreator">The graphical object creator.</param>
        /// <returns></returns>
        IEnumerable<object> AddExtensionObject(object extensionObject, Func<object, object> graphicalObjectCreator);

        /// <summary>
        /// Determines whether this <see cref="IGraphicalController" /> instance can execute reconnect.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>
        ///   <c>true</c> if this <see cref="IGraphicalController" /> instance can reconnect; otherwise, <c>false</c>.
        /// </returns>
        bool CanReconnect(ConnectArguments args);

        /// <summary>
        /// Executes reconnect based on args.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        IEnumerable<IGraphicalObject> Reconnect(ConnectArguments args);

        #endregion Logical Model
    }
}
