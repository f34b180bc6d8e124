/*
 * Base runtime part that exposes the Id, categories and keywords of the config passed in. It reads
 * each of them from that config on every access, so it holds no state of its own besides the
 * config.
 */
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace Ixvivex.Core.Runtime.Internal.Preference
{
  internal class PreferenceRuntimePart
  {
    public PreferenceRuntimePart(PreferenceRuntimePartConfig cfg)
    {
      m_Cfg = cfg;
    }

    public string Id
    {
      get { return m_Cfg.Id; }
    }

    public ICollection<string> Categories
    {
      get { return m_Cfg.Categories; }
    }

    public ICollection<string> Keywords
    {
      get { return m_Cfg.Keywords; }
    }

    private readonly PreferenceRuntimePartConfig m_Cfg;
  }
}
