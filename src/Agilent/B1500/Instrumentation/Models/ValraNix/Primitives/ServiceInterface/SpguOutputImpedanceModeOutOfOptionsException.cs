using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface
{
    /// <summary>
    /// A script gave an SPGU an output impedance that is none of the allowed options.
    /// </summary>
    public class SpguOutputImpedanceModeOutOfOptionsException : OutOfOptionsException
    {
        // --- CONSTRUCTORS ---

        public SpguOutputImpedanceModeOutOfOptionsException(string value, IDescriptorSet options, string unitName)
            : base(unitName + " output impedance", value, options)
        {
        }
    }
}
