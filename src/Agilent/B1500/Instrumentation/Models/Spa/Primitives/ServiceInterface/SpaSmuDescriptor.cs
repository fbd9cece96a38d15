using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface
{
    /// <summary>
    /// An SMU-like unit with the default names of its measured current and voltage data
    /// (e.g. "I1" and "V1" for SMU1). A null name is kept as the empty name.
    /// </summary>
    public abstract class SpaSmuDescriptor : ResourceDescriptor
    {
        // --- PRIVATE FIELDS ---

        private string iName;
        private string vName;

        // --- CONSTRUCTORS ---

        protected SpaSmuDescriptor(string name, object qualifier, string iName, string vName)
            : base(name, qualifier)
        {
            IName = iName;
            VName = vName;
        }

        // --- PUBLISHED PROPERTIES ---

        public string IName
        {
            get { return iName; }
            set { iName = value == null ? string.Empty : value; }
        }

        public string VName
        {
            get { return vName; }
            set { vName = value == null ? string.Empty : value; }
        }
    }
}
