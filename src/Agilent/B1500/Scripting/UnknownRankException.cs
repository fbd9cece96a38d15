using System;
using Agilent.B1500.Nls;

namespace Agilent.B1500.Scripting
{
    /// <summary>
    /// The rank of an expression cannot be known, because the expression cannot be evaluated.
    /// </summary>
    public class UnknownRankException : NlsException
    {
        // --- CONSTRUCTORS ---

        public UnknownRankException(string expression, Exception inner)
            : base("The rank of the expression is unknown: " + expression, inner)
        {
        }
    }
}
