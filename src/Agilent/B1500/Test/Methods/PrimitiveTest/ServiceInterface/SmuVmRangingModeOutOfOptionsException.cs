using Agilent.B1500.DataModels;
using Agilent.B1500.Nls;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A script gave a voltage monitor ranging of an SMU that is none of the allowed options.
    /// </summary>
    public class SmuVmRangingModeOutOfOptionsException : NlsException
    {
        // --- PRIVATE FIELDS ---

        private readonly string unit;
        private readonly string value;
        private readonly IDescriptorSet options;

        // --- CONSTRUCTORS ---

        public SmuVmRangingModeOutOfOptionsException(string unit, string value, IDescriptorSet options)
            : base(string.Format("{0}: the voltage monitor ranging \"{1}\" is not one of {2}.",
                unit, value, OptionsText.Join(options)))
        {
            this.unit = unit;
            this.value = value;
            this.options = options;
        }

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// The SMU whose setting failed.
        /// </summary>
        public string Unit
        {
            get { return unit; }
        }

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
