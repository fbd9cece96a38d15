using Agilent.B1500.DataModels;
using Agilent.B1500.Nls;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface
{
    /// <summary>
    /// Raised when an SPGU pulse type script names no pulse type.
    /// </summary>
    public class SpguPulseTypeOutOfOptionsException : NlsException
    {
        // --- CONSTRUCTORS ---

        public SpguPulseTypeOutOfOptionsException(string value, IDescriptorSet options, string unitName)
            : base(string.Format("Pulse type of {0}: {1} is not one of {2}.", unitName, value, OptionText.Join(options)))
        {
            Value = value;
            Options = options;
            UnitName = unitName;
        }

        // --- PUBLISHED PROPERTIES ---

        public string Value { get; private set; }

        public IDescriptorSet Options { get; private set; }

        public string UnitName { get; private set; }
    }
}
