using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A script gave a sampling step mode that is none of the allowed options.
    /// </summary>
    public class SmuSamplingStepModeOutOfOptionsException : OutOfOptionsException
    {
        // --- CONSTRUCTORS ---

        public SmuSamplingStepModeOutOfOptionsException(string value, IDescriptorSet options)
            : base("sampling step mode", value, options)
        {
        }
    }
}
