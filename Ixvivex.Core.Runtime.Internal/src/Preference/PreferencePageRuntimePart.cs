/*
 * Runtime part built from page-level configuration, keeping the config it was given.
 */
namespace Ixvivex.Core.Runtime.Internal.Preference
{
  internal class PreferencePageRuntimePart : PreferenceRuntimePart
  {
    public PreferencePageRuntimePart(PreferencePageRuntimePartConfig cfg) : base(cfg)
    {
      m_Cfg = cfg;
    }

    private readonly PreferencePageRuntimePartConfig m_Cfg;
  }
}
