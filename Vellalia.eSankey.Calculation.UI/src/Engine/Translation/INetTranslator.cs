namespace Vellalia.eSankey.Calculation.Engine.Translation
{
    /// <summary>
    /// Turns the model of the context into the nets the engine solves.
    /// </summary>
    public interface INetTranslator
    {
        void Translate(NetTranslationContext context);
    }
}
