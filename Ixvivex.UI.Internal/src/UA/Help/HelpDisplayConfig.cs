/*
 * Pairs a help display id with a flag telling whether that display may pop up automatically; the
 * flag defaults to false.
 */
namespace Ixvivex.UI.Internal.UA.Help
{
    public class HelpDisplayConfig
    {
        public bool PopUpAutomatic { get; set; }
        public string HelpDisplayId { get; set; }

        public HelpDisplayConfig(string helpDisplayId)
        {
            HelpDisplayId = helpDisplayId;
        }

        public HelpDisplayConfig(string helpDisplayId, bool popUpAutomatic) : this (helpDisplayId)
        {
            PopUpAutomatic = popUpAutomatic;
        }
    }
}
