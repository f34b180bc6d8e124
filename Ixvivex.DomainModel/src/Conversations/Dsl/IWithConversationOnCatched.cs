namespace Ixvivex.DomainModel.Conversations.Dsl
{
  /// <summary>
  /// Reached after OnCatched; only Do may follow.
  /// </summary>
  public interface IWithConversationOnCatched : IWithConversationDo
  {
  }
}
