using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Nls;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface
{
    /// <summary>
    /// A channel is given a unit that the configured instrument does not have.
    /// </summary>
    public class InvalidResourceDescriptorException : NlsException
    {
        // --- CONSTRUCTORS ---

        public InvalidResourceDescriptorException(IResourceDescriptor descriptor)
            : base(string.Format("The unit {0} is not installed.", descriptor))
        {
        }
    }
}
