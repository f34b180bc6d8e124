/*
 * Wraps a list of recent file entries for binary serialization. The list is stored under the
 * instance's own key, and the key itself under the fixed name "Key".
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ixvivex.UI.UA.CheatSheet;

namespace Ixvivex.UI.Internal.UA.CheatSheet
{
  /// <summary>
  /// Container for managing ContentValues any kind, this class is serializable
  /// </summary>
  [Serializable]
  public sealed class ContentValues : ISerializable
  {
    public ContentValues(string key)
    {
      m_Key = key;
    }

    private ContentValues(SerializationInfo info, StreamingContext context)
    {
      if (info == null)
        throw new ArgumentNullException("info");

      m_Key = info.GetString("Key");

      // "Key" must be read first, because the list is stored under that key's value. If the stored
      // value is not such a list, the as-cast leaves Values null.
      m_Values = info.GetValue(m_Key, typeof(IList<IRecentFileEntry>)) as IList<IRecentFileEntry>;
    }

    /// <summary>
    /// Gets or sets the values.
    /// </summary>
    /// <value>The values.</value>
    public IList<IRecentFileEntry> Values
    {
      get { return m_Values; }
      set { m_Values = value; }
    }

    #region ISerializable Members

    private void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue(m_Key, m_Values);
      info.AddValue("Key", m_Key);
    }

    /// <summary>
    /// The explicit interface method rejects a null info before delegating to the private writer.
    /// </summary>
    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
      if (info == null)
        throw new ArgumentNullException("info");
      GetObjectData(info, context);
    }

    #endregion

    private IList<IRecentFileEntry> m_Values;
    private readonly string m_Key;
  }
}
