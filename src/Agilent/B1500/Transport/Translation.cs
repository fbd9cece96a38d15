using System.Collections.Generic;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Transport
{
    /// <summary>
    /// A table of name translations; a name without an entry translates to itself.
    /// </summary>
    public class Translation : ITranslation
    {
        private readonly Dictionary<string, string> entries = new Dictionary<string, string>();

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// Adds or replaces the entry for the name.
        /// </summary>
        public void Enter(string from, string to)
        {
            Throw.ForNull(from);
            entries[from] = to;
        }

        public bool ContainsEntry(string from)
        {
            return from != null && entries.ContainsKey(from);
        }

        /// <summary>
        /// The entry for the value, or the value itself (null stays null).
        /// </summary>
        public string Translate(string value)
        {
            string to;
            if (value != null && entries.TryGetValue(value, out to))
            {
                return to;
            }
            return value;
        }
    }
}
