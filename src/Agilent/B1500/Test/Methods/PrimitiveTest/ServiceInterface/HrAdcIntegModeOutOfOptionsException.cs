using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A script gave the high-resolution converter an integration mode that is none of the allowed options.
    /// </summary>
    public class HrAdcIntegModeOutOfOptionsException : OutOfOptionsException
    {
        // --- CONSTRUCTORS ---

        public HrAdcIntegModeOutOfOptionsException(string value, IDescriptorSet options)
            : base("converter integration mode", value, options)
        {
        }
    }
}
