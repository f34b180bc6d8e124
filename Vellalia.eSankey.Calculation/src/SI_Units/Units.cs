namespace Vellalia.eSankey.Calculation.SI_Units
{
    /// <summary>
    /// Statically available UnitConverter instance.
    /// </summary>
    public static class Units
    {
        private static UnitConverter m_UnitConverter;

        /// <summary>
        /// Returns a shared IUnitConverter instance.
        /// </summary>
        public static IUnitConverter DefaultUnitConverter()
        {
            if (m_UnitConverter != null)
                return m_UnitConverter;
            
            // The field is assigned before loading, so if LoadUnitsFile throws, later calls return
            // this instance without loading again.
            m_UnitConverter = new UnitConverter();
            m_UnitConverter.LoadUnitsFile(string.Empty);
            
            return m_UnitConverter;
        }
    }
}
