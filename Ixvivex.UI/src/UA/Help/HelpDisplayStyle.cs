namespace Ixvivex.UI.UA.Help
{
    /// <summary>
    /// Help display style enumeration.
    /// </summary>
    public enum HelpDisplayStyle
    {
        /// <summary>
        /// Default display style.
        /// </summary>
        Automatic = 0,
        
        /// <summary>
        /// Help topic display style.
        /// </summary>
        Topic = 1,
        
        /// <summary>
        /// TableOfContents tab display style.
        /// </summary>
        TableOfContents = 2,
        
        /// <summary>
        /// Index tab display style.
        /// </summary>
        Index = 3,
        
        /// <summary>
        /// AssociateIndex display style.
        /// </summary>
        AssociateIndex = 4,
        
        /// <summary>
        /// KeywordIndex display style.
        /// </summary>
        KeywordIndex = 5,
        
        /// <summary>
        /// Search tab display style.
        /// </summary>
        Search = 6,
        
        /// <summary>
        /// Topic id display style.
        /// </summary>
        TopicId = 7
    }
}
