using System;

namespace Agilent.B1500.Nls
{
    /// <summary>
    /// Base of the exceptions that carry a message for the user.
    /// </summary>
    public class NlsException : Exception
    {
        // --- CONSTRUCTORS ---

        public NlsException(string message)
            : base(message)
        {
        }

        public NlsException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
