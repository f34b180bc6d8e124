// Stands in for QWhale's language parser (QWhale.Syntax.Schemes.LanguageParser) and its list of
// languages. Nothing colours the text here, so the parser only keeps the language chosen.
namespace QWhale.Syntax.Schemes
{
    public enum Languages
    {
        Cs,
        XML
    }

    public class LanguageParser
    {
        public int DefaultState { get; set; }

        public Languages Language { get; set; }
    }
}
