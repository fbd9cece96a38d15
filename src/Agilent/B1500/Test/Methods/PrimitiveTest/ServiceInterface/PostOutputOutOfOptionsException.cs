using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A script gave a post output that is none of the allowed options.
    /// </summary>
    public class PostOutputOutOfOptionsException : OutOfOptionsException
    {
        // --- CONSTRUCTORS ---

        public PostOutputOutOfOptionsException(string value, IDescriptorSet options)
            : base("post output", value, options)
        {
        }
    }
}
