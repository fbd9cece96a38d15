using Agilent.B1500.DataModels;
using Agilent.B1500.Nls;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface
{
    /// <summary>
    /// Raised when an SPGU output impedance script names no impedance mode.
    /// </summary>
    public class SpguOutputImpedanceModeOutOfOptionsException : NlsException
    {
        // --- CONSTRUCTORS ---

        public SpguOutputImpedanceModeOutOfOptionsException(string value, IDescriptorSet options, string unitName)
            : base(string.Format("Output impedance of {0}: {1} is not one of {2}.", unitName, value, OptionText.Join(options)))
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
