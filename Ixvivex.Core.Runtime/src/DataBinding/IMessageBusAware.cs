namespace Ixvivex.Core.Runtime.DataBinding
{
    /// <summary>
    /// A subscriber of the data binding message bus; configured with the bus when it registers.
    /// </summary>
    public interface IMessageBusAware : IConfigurable<IMessageBus>
    {
        void ReceiveMessage(IMessageBusAware sender, DataChangedEventArgs e);
    }
}
