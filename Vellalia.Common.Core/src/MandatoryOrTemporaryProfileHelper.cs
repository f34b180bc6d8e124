/*
 * Reports whether the current user's Windows profile is mandatory or temporary. It calls
 * GetProfileType from Userenv.dll and compares the returned type with the two constants. A true
 * result is kept in static fields and returned afterwards without calling the native function
 * again.
 */
using System.Runtime.InteropServices;

namespace Vellalia.Common.Core
{
    public static class MandatoryOrTemporaryProfileHelper
    {
        [DllImport("Userenv.dll", EntryPoint = "GetProfileType")]
        private static extern bool GetProfileType(out int profileType);

        private static bool m_IsMandatoryOrTemporary;
        private static bool m_Initialized;

        private const int m_PtTemporary = 0x0001;
        private const int m_PtMandatory = 0x0004;

        public static bool IsMandatoryOrTemporary
        {
            get
            {
                int profileType;

                // If the native call fails, the stored value is returned, which is false unless it
                // was set earlier.
                if (!m_Initialized && GetProfileType(out profileType))
                {
                    if (profileType == m_PtMandatory || profileType == m_PtTemporary)
                    {
                        m_IsMandatoryOrTemporary = true;
                        m_Initialized = true;
                    }
                }
                return m_IsMandatoryOrTemporary;
            }
        }
    }
}
