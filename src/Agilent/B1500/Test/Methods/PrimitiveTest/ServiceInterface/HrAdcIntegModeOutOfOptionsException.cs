using Agilent.B1500.DataModels;
using Agilent.B1500.Nls;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A script gave an integration mode of the high-resolution converter that is none of the
    /// allowed options.
    /// </summary>
    public class HrAdcIntegModeOutOfOptionsException : NlsException
    {
        // --- PRIVATE FIELDS ---

        private readonly string value;
        private readonly IDescriptorSet options;

        // --- CONSTRUCTORS ---

        public HrAdcIntegModeOutOfOptionsException(string value, IDescriptorSet options)
            : base(string.Format("The converter integration mode \"{0}\" is not one of {1}.",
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
