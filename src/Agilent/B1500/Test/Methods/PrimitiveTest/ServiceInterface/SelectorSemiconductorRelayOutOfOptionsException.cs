using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A script gave a selector relay channel a state that is none of the allowed options.
    /// </summary>
    public class SelectorSemiconductorRelayOutOfOptionsException : OutOfOptionsException
    {
        // --- CONSTRUCTORS ---

        public SelectorSemiconductorRelayOutOfOptionsException(string channel, string value, IDescriptorSet options)
            : base("selector relay " + channel, value, options)
        {
        }
    }
}
