namespace Vellalia.eSankey.Calculation.DomainModel.Entries
{
    /// <summary>
    /// Neutral is 0, so an unset field reads as Neutral.
    /// </summary>
    public enum EntryType
    {
        Neutral,
        Good,
        Bad,
        // The same values under the names the calculation UI uses.
        Material = Good,
        Energy = Neutral,
        OutputFunction = Good,
        InputFunction = Bad
    }
}
