using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A script gave a bias retention that is none of the allowed options.
    /// </summary>
    public class BiasRetentionOutOfOptionsException : OutOfOptionsException
    {
        // --- CONSTRUCTORS ---

        public BiasRetentionOutOfOptionsException(string value, IDescriptorSet options)
            : base("bias retention", value, options)
        {
        }
    }
}
