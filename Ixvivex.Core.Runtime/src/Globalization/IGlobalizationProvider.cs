namespace Ixvivex.Core.Runtime.Globalization
{
    /// <summary>
    /// Provides an XLIFF document with translations (extension of <c>ixvivex.core.runtime.globalizationProviders</c>).
    /// </summary>
    public interface IGlobalizationProvider
    {
        string Id { get; }

        string ProvideXliffDocument();
    }
}
