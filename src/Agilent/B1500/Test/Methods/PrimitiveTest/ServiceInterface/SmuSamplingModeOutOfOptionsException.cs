using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A script gave a sampling mode that is none of the allowed options.
    /// </summary>
    public class SmuSamplingModeOutOfOptionsException : OutOfOptionsException
    {
        // --- CONSTRUCTORS ---

        public SmuSamplingModeOutOfOptionsException(string value, IDescriptorSet options)
            : base("sampling mode", value, options)
        {
        }
    }
}
