namespace Ixvivex.UI {
    /// <summary>
    /// Specifies alignment
    /// </summary>
    public enum Align {
        /// <summary>
        /// Left is the default value of the enum.
        /// </summary>
        Left,

        Right,

        Center,
    }
}
