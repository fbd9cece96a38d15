using Agilent.B1500.Nls;

namespace Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface
{
    /// <summary>
    /// A setup refuses a value, e.g. one out of its range.
    /// </summary>
    public class SetupException : NlsException
    {
        // --- CONSTRUCTORS ---

        public SetupException(string message)
            : base(message)
        {
        }
    }
}
