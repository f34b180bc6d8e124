namespace Vellalia.eSankey.Calculation.SI_Units
{
    /// <summary>
    /// An event handler for an event concerning a change in a unit
    /// </summary>
    /// <param name="sender">The object invoking this event</param>
    /// <param name="e">UnitEventArgs describing the event</param>
    public delegate void UnitEventHandler(object sender, UnitEventArgs e);
}
