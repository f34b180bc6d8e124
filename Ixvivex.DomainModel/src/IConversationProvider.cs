namespace Ixvivex.DomainModel
{
  using Conversations.Dsl;

  /// <summary>
  /// A service which enables creating conversations.
  /// </summary>
  public interface IConversationProvider
  {
    /// <summary>
    /// Creates a new conversation.
    /// <list type="table">
    /// <listheader><term>Usage:</term></listheader>
    /// <item><description><c>Conversations.Create("my task").ForStoreOf(store).Do(() =>
    /// {
    /// // do the stuff here
    /// });</c></description></item>
    /// </list>
    /// </summary>
    /// <param name="id">The id of the conversation</param>
    IWithConversation Create(string id);
  }
}
