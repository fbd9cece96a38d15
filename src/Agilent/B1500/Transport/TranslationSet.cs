using System.Collections.Generic;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Transport
{
    /// <summary>
    /// The translations used when unpacking, by parameter key; a key without a translation gets
    /// one that leaves every name as it is.
    /// </summary>
    public class TranslationSet
    {
        private readonly Dictionary<string, ITranslation> translations = new Dictionary<string, ITranslation>();

        // --- PUBLISHED PROPERTIES ---

        public ITranslation this[string key]
        {
            get
            {
                ITranslation translation;
                if (key != null && translations.TryGetValue(key, out translation))
                {
                    return translation;
                }
                return new Translation();
            }
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// Adds or replaces the translation for the key.
        /// </summary>
        public void Add(string key, ITranslation translation)
        {
            Throw.ForNull(key);
            Throw.ForNull(translation);
            translations[key] = translation;
        }
    }
}
