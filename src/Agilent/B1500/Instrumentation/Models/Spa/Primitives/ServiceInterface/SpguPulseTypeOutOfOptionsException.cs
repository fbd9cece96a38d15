using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface
{
    /// <summary>
    /// A script gave an SPGU a pulse type that is none of the allowed options.
    /// </summary>
    public class SpguPulseTypeOutOfOptionsException : OutOfOptionsException
    {
        // --- CONSTRUCTORS ---

        public SpguPulseTypeOutOfOptionsException(string value, IDescriptorSet options, string unitName)
            : base(unitName + " pulse type", value, options)
        {
        }
    }
}
