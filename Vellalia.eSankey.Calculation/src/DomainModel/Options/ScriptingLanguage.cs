/*
 * Scripting languages on offer; Python is the only one listed.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.Options
{
    public enum ScriptingLanguage
    {
        Python,
    }
}
