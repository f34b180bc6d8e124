namespace Ixvivex.Core.Runtime.DataBinding
{
    /// <summary>
    /// Passes data change messages between data links and data providers.
    /// </summary>
    public interface IMessageBus
    {
        void RegisterSubscriber(IMessageBusAware subscriber);

        void UnregisterSubscriber(IMessageBusAware subscriber);

        void SendMessage(IMessageBusAware sender, DataChangedEventArgs e);
    }
}
