namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    public enum ProcessSpecificationType
    {
        /// <summary>
        /// Linear is 0 and so is the default. Unknown is 4 and Unspecified is 5.
        /// </summary>
        Linear,
        Parameterized_Linear,
        User_m_Defined_Functions,
        Connection,
        Unknown,
        Unspecified
    }
}
