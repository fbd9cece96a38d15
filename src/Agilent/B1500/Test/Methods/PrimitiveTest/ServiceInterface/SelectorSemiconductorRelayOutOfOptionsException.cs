using Agilent.B1500.DataModels;
using Agilent.B1500.Nls;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Raised when a selector relay channel script names no relay state.
    /// </summary>
    public class SelectorSemiconductorRelayOutOfOptionsException : NlsException
    {
        // --- CONSTRUCTORS ---

        public SelectorSemiconductorRelayOutOfOptionsException(string channel, string value, IDescriptorSet options)
            : base(string.Format("{0} of the selector relay: {1} is not one of {2}.", channel, value, OptionText.Join(options)))
        {
            Channel = channel;
            Value = value;
            Options = options;
        }

        // --- PUBLISHED PROPERTIES ---

        public string Channel { get; private set; }

        public string Value { get; private set; }

        public IDescriptorSet Options { get; private set; }
    }
}
