using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A script gave the current monitor ranging of an SMU that is none of the allowed options.
    /// </summary>
    public class SmuImRangingModeOutOfOptionsException : OutOfOptionsException
    {
        // --- CONSTRUCTORS ---

        public SmuImRangingModeOutOfOptionsException(string unit, string value, IDescriptorSet options)
            : base(unit + " current monitor ranging", value, options)
        {
        }
    }
}
