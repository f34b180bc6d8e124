namespace Vellalia.Common.Memento
{
    /// <summary>
    /// Implemented by objects whose internal state can be moved to and from a memento.
    /// </summary>
    public interface IMementoSupporter
    {
        /// <summary>
        /// Creates or samples the internal (private) data of an instance
        /// implementing this interface to/from a memento class.
        /// </summary>
        IMemento Memento { get; set; }
    }
}
