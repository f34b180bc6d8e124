namespace Ixvivex.DomainModel.UI
{
  /// <summary>
  /// Marks the command that creates an instance of the domain type in its selection (or of the
  /// type offered by the active part) and edits it in a dialog before it is saved.
  /// </summary>
  public interface ICreateDomainInstanceCommand
  {
  }
}
