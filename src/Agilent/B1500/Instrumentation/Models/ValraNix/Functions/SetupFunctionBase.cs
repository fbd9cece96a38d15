using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Spa.Functions;
using Agilent.B1500.Instrumentation.Models.Spa.Functions.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Functions
{
    /// <summary>
    /// The parts every measurement function has: ports, biases, converters, wait time, SPGUs and
    /// selector relays. It owns these parts and copies them when it is cloned; a subclass adds its
    /// sources and monitors.
    /// </summary>
    public abstract class SetupFunctionBase : Setup, IMeasurementFunction
    {
        // --- FIELDS ---

        private MultiChannelPortSetup port;
        private MultiChannelBiasSetup bias;
        private AdcSetup adc;
        private WaitTimeSetupStub wait;
        private MultiChannelSpguSetup spgu;
        private SelectorSemiconductorRelaySetup selectorRelay;

        // --- CONSTRUCTORS ---

        protected SetupFunctionBase(ISetupContext context, MultiChannelPortSetup port, MultiChannelBiasSetup bias,
                                    AdcSetup adc, WaitTimeSetupStub wait, MultiChannelSpguSetup spgu,
                                    SelectorSemiconductorRelaySetup selectorRelay)
            : base(context)
        {
            Throw.ForNullArgs(port, bias, adc, wait, spgu, selectorRelay);
            this.port = port;
            this.bias = bias;
            this.adc = adc;
            this.wait = wait;
            this.spgu = spgu;
            this.selectorRelay = selectorRelay;
        }

        /// <summary>
        /// Copy constructor: every part is cloned.
        /// </summary>
        protected SetupFunctionBase(SetupFunctionBase x)
            : base(x)
        {
            port = (MultiChannelPortSetup)x.port.Clone();
            bias = (MultiChannelBiasSetup)x.bias.Clone();
            adc = (AdcSetup)x.adc.Clone();
            wait = (WaitTimeSetupStub)x.wait.Clone();
            spgu = (MultiChannelSpguSetup)x.spgu.Clone();
            selectorRelay = (SelectorSemiconductorRelaySetup)x.selectorRelay.Clone();
        }

        // --- PUBLISHED PROPERTIES ---

        public MultiChannelPortSetup Port
        {
            get { return port; }
        }

        public MultiChannelBiasSetup Bias
        {
            get { return bias; }
        }

        public AdcSetup Adc
        {
            get { return adc; }
        }

        public WaitTimeSetupStub Wait
        {
            get { return wait; }
        }

        public MultiChannelSpguSetup Spgu
        {
            get { return spgu; }
        }

        public SelectorSemiconductorRelaySetup SelectorRelay
        {
            get { return selectorRelay; }
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// Brings the function into a consistent state for the given context: the SPGU setups are
        /// aligned to the SPGU bias channels.
        /// </summary>
        public void Preset(ISetupContext context)
        {
            Throw.ForNull(context);
            spgu.Align(bias);
        }

        public abstract DatumDescriptorSet CollectData();

        /// <summary>
        /// The names of the data that a run of this function carries (see CollectData).
        /// </summary>
        public DatumDescriptorSet GetData()
        {
            return CollectData();
        }
    }
}
