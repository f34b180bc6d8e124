/*
 * Configuration exposing only the help context type string.
 */
namespace Ixvivex.UI.UA.Help.Contexts
{
    public interface IHelpContextConfiguration
    {
        string HelpContextType { get; }
    }
}
