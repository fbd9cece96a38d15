namespace Agilent.B1500.Transport
{
    /// <summary>
    /// A list of parameters, each a key, an index and a string or a number.
    /// </summary>
    public interface IParameterPack
    {
        // --- PUBLISHED PROPERTIES ---

        ParameterCollection Parameters { get; }

        // --- PUBLISHED METHODS ---

        void AddParameter(string key, int index, string value);

        void AddParameter(string key, int index, double value);

        void AddParameter(string key, int index, bool value);

        void AddParameter(string key, string value);

        void AddParameter(string key, double value);
    }
}
