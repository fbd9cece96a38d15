using Agilent.B1500.DataModels;
using Agilent.B1500.Nls;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A script gave a sweep stop condition that is none of the allowed options.
    /// </summary>
    public class SmuSweepStopConditionOutOfOptionsException : NlsException
    {
        // --- PRIVATE FIELDS ---

        private readonly string value;
        private readonly IDescriptorSet options;

        // --- CONSTRUCTORS ---

        public SmuSweepStopConditionOutOfOptionsException(string value, IDescriptorSet options)
            : base(string.Format("The sweep stop condition \"{0}\" is not one of {1}.",
                value, OptionsText.Join(options)))
        {
            this.value = value;
            this.options = options;
        }

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// The text that matched no option.
        /// </summary>
        public string Value
        {
            get { return value; }
        }

        /// <summary>
        /// The allowed options.
        /// </summary>
        public IDescriptorSet Options
        {
            get { return options; }
        }
    }
}
