using Ixvivex.Core.Runtime;

namespace Ixvivex.GraphMediator.UI
{
    /// <summary>
    /// Editor for a <see cref="IGraphNet"/>
    /// </summary>
    /// <remarks>
    /// Preconditions: LogicalNet is set to value
    /// Postconditions: LogicalNet is the logical model and GraphNetEditor the graphical presentation of the model element
    /// </remarks>
    public interface IGraphModelEditor : IConfigurable<IGraphicalController>,
        IConfigurable<IGraphNetEditor>,
        IConfigurable<IGraphicalObjectFactory>
    {
        #region Properties

        /// <summary>
        /// The concrete <see cref="IGraphicalController"/> for given Windows.Forms.GraphNetControl
        /// </summary>
        /// <value>The graphical controller.</value>
        IGraphicalController GraphicalController { get; }

        /// <summary>
        /// The <see cref="IGraphNetEditor"/> for concret implementation
        /// </summary>
        /// <value>The graph net editor.</value>
        IGraphNetEditor GraphNetEditor { get; }

        /// <summary>
        /// The <see cref="IGraphicalObjectFactory"/> for concret implementation
        /// </summary>
        /// <value>The graphical object factory.</value>
        IGraphicalObjectFactory GraphicalObjectFactory { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Opens the view for editing the <see cref="IGraphNet"/>
        /// </summary>
        void Show();

        /// <summary>
        /// Closes the editor.
        /// </summary>
        void Close();

        #endregion Methods
    }
}
