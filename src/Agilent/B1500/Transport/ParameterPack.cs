using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Transport
{
    /// <summary>
    /// The parameter pack of a package. Adding a key and index that are already there replaces
    /// the value in place; a bool is stored as the number 1 or 0.
    /// </summary>
    public class ParameterPack : IParameterPack
    {
        private readonly ParameterCollection parameters = new ParameterCollection();

        // --- PUBLISHED PROPERTIES ---

        public ParameterCollection Parameters
        {
            get { return parameters; }
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// A null key or value throws ArgumentNullException.
        /// </summary>
        public void AddParameter(string key, int index, string value)
        {
            Throw.ForNull(value);
            Entry(key, index).SetValue(value);
        }

        public void AddParameter(string key, int index, double value)
        {
            Entry(key, index).SetValue(value);
        }

        public void AddParameter(string key, int index, bool value)
        {
            AddParameter(key, index, value ? 1.0 : 0.0);
        }

        /// <summary>
        /// Adds at index 0.
        /// </summary>
        public void AddParameter(string key, string value)
        {
            AddParameter(key, 0, value);
        }

        /// <summary>
        /// Adds at index 0.
        /// </summary>
        public void AddParameter(string key, double value)
        {
            AddParameter(key, 0, value);
        }

        // --- PRIVATE METHODS ---

        /// <summary>
        /// The parameter with the key and index, added at the end (as the number 0) when missing;
        /// a null key throws ArgumentNullException.
        /// </summary>
        private Parameter Entry(string key, int index)
        {
            Throw.ForNull(key);
            Parameter entry = parameters[key, index];
            if (entry == null)
            {
                entry = new Parameter(key, index);
                parameters.Add(entry);
            }
            return entry;
        }
    }
}
