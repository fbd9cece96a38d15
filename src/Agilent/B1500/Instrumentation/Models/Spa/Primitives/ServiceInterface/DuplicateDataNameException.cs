using Agilent.B1500.Nls;

namespace Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface
{
    /// <summary>
    /// Two data of a function would have the same name.
    /// </summary>
    public class DuplicateDataNameException : NlsException
    {
        // --- CONSTRUCTORS ---

        public DuplicateDataNameException(string dataName)
            : base(string.Format("The data name {0} is used more than once.", dataName))
        {
        }
    }
}
