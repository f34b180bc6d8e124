/*
 * Holds five number-display settings and loads them from the application's Options registry key
 * when constructed; SaveValues writes them back. Reads and writes both go through RegistryHelper's
 * short overloads, which use the machine-wide branch. Setting a property only changes the
 * in-memory field until SaveValues is called.
 */
namespace Vellalia.Common.Windows
{
  public class NumberFormatOptions : Vellalia.Common.Core.INumberFormatOptions
  {
    
    #region Private fields

      private Vellalia.Common.Core.TNumberFormat m_FNumberFormat;
      private int m_FMaximumLength;
      private int m_FDigits;
      private bool m_FThousandSeparator;
      private bool m_FRoundToSignificantDigits;

    #endregion

    #region properties

    public Vellalia.Common.Core.TNumberFormat NumberFormat
    {
      get { return m_FNumberFormat; }
      set { m_FNumberFormat = value; }
    }

    public int MaximumLength
    {
      get { return m_FMaximumLength; }
      set { m_FMaximumLength = value; }
    }
    
    public int Digits
    {
      get { return m_FDigits; }
      set { m_FDigits = value; }
    }

    public bool ThousandSeparator
    {
      get { return m_FThousandSeparator; }
      set { m_FThousandSeparator = value; }
    }

    /// <summary>
    /// Reads or sets whether values are to be round to the number of significant digits
    /// </summary>
    public bool RoundToSignificantDigits
    {
      get { return m_FRoundToSignificantDigits; }
      set { m_FRoundToSignificantDigits = value; }
    }

    #endregion
    #region construction
      /// <summary>
      /// Construction always reads the registry, so each new instance reflects the stored values,
      /// or the defaults where none exist.
      /// </summary>
      public NumberFormatOptions()
      {
        LoadValues();
      }
    #endregion

    #region functions
      /// <summary>
      /// Read the current values from the system or registry.
      /// </summary>
      private void LoadValues()
      {
        // The stored integer is matched against the three known formats; a missing value yields
        // nfStandard through the default, and any other integer matches no case and leaves the
        // field at the enum's zero value.
        switch (RegistryHelper.ReadApplicationOptionInt("NumberFormat", (int) Vellalia.Common.Core.TNumberFormat.nfStandard))
        {
          case (int) Vellalia.Common.Core.TNumberFormat.nfStandard:
            m_FNumberFormat = Vellalia.Common.Core.TNumberFormat.nfStandard;
            break;

          case (int) Vellalia.Common.Core.TNumberFormat.nfScientific:
            m_FNumberFormat = Vellalia.Common.Core.TNumberFormat.nfScientific;
            break;

          case (int) Vellalia.Common.Core.TNumberFormat.nfFixedDigits:
            m_FNumberFormat = Vellalia.Common.Core.TNumberFormat.nfFixedDigits;
            break;
        }
        // Missing values fall back to a maximum length of 15, 2 digits, and false for both flags.
        m_FMaximumLength = RegistryHelper.ReadApplicationOptionInt("nfMaximumLength", 15);
        m_FDigits = RegistryHelper.ReadApplicationOptionInt("nfDigits", 2);
        m_FThousandSeparator = RegistryHelper.ReadApplicationOptionBool("nfThousandSeparator", false);
        m_FRoundToSignificantDigits = RegistryHelper.ReadApplicationOptionBool("nfRoundToSignificantDigits", false);
      }

      /// <summary>
      /// Write the current values to the system or registry. 
      /// </summary>
      public void SaveValues()
      {
        // Value names match those read in LoadValues so a save and reload round-trip; the Options
        // key is created if absent, and access-denied or security exceptions from the write
        // propagate while other failures are swallowed.
        RegistryHelper.WriteApplicationOption((int)m_FNumberFormat, "NumberFormat");
        RegistryHelper.WriteApplicationOption(m_FMaximumLength, "nfMaximumLength");
        RegistryHelper.WriteApplicationOption(m_FDigits, "nfDigits");
        RegistryHelper.WriteApplicationOption(m_FThousandSeparator, "nfThousandSeparator");
        RegistryHelper.WriteApplicationOption(m_FRoundToSignificantDigits, "nfRoundToSignificantDigits");

      }
    #endregion
  }
}
