namespace Vellalia.eSankey.Calculation.Engine.Engine
{
    /// <summary>
    /// Severity of a calculation error. The values are ordered, a higher level being the more
    /// severe one, and the dialogs use them as indices into their lists of error images (none,
    /// information, warning, error).
    /// </summary>
    public enum ErrorLevel
    {
        NoError = 0,
        None = NoError,
        Nothing = NoError,
        Information = 1,
        Warning = 2,
        SolverHint = Warning,
        Error = 3,
        Critical = Error
    }
}
