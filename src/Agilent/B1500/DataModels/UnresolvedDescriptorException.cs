using Agilent.B1500.Nls;

namespace Agilent.B1500.DataModels
{
    /// <summary>
    /// A text that names no descriptor of the set; Value holds the text.
    /// </summary>
    public class UnresolvedDescriptorException : NlsException
    {
        private readonly string value;

        // --- CONSTRUCTORS ---

        public UnresolvedDescriptorException(string value)
            : base("No option matches: " + value)
        {
            this.value = value;
        }

        // --- PUBLISHED PROPERTIES ---

        public string Value
        {
            get { return value; }
        }
    }
}
