using Agilent.B1500.Nls;

namespace Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface
{
    /// <summary>
    /// Two data of a function would have the same name.
    /// </summary>
    public class DuplicateDataNameException : NlsException
    {
        // --- PRIVATE FIELDS ---

        private readonly string dataName;

        // --- CONSTRUCTORS ---

        public DuplicateDataNameException(string dataName)
            : base(string.Format("The data name {0} is used more than once.", dataName))
        {
            this.dataName = dataName;
        }

        // --- PUBLISHED PROPERTIES ---

        public string DataName
        {
            get { return dataName; }
        }
    }
}
