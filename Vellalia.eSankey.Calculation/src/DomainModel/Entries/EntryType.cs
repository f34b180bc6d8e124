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
        // A function entry, which takes an allocation rule where it is an input. No entry of the
        // model is one, so an ordinary input takes none.
        OutputFunction,
        // The same values under the names the calculation UI uses.
        Material = Good,
        Energy = Neutral,
        InputFunction = Bad
    }
}
