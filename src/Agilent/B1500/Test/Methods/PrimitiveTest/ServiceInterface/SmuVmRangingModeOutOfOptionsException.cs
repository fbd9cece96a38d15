using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A script gave the voltage monitor ranging of an SMU that is none of the allowed options.
    /// </summary>
    public class SmuVmRangingModeOutOfOptionsException : OutOfOptionsException
    {
        // --- CONSTRUCTORS ---

        public SmuVmRangingModeOutOfOptionsException(string unit, string value, IDescriptorSet options)
            : base(unit + " voltage monitor ranging", value, options)
        {
        }
    }
}
