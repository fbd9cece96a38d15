namespace Agilent.B1500.Transport
{
    /// <summary>
    /// Maps a stored name to the name to use now.
    /// </summary>
    public interface ITranslation
    {
        // --- PUBLISHED METHODS ---

        string Translate(string value);
    }
}
