using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Spa.Functions;
using Agilent.B1500.Instrumentation.Models.Spa.Functions.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Functions
{
    /// <summary>
    /// The I/V-t sampling measurement function: ports, sampling source, biases, monitors,
    /// converters, wait time, SPGUs and selector relays. It owns these parts and copies them when
    /// it is cloned.
    /// </summary>
    public abstract class IvtSamplingSetupFunctionBase : Setup, IMeasurementFunction
    {
        // --- FIELDS ---

        private MultiChannelPortSetup port;
        private SmuSamplingSetup sampling;
        private MultiChannelBiasSetup bias;
        private IvtSamplingMonitorSetup monitor;
        private AdcSetup adc;
        private WaitTimeSetupStub wait;
        private MultiChannelSpguSetup spgu;
        private SelectorSemiconductorRelaySetup selectorRelay;

        // --- CONSTRUCTORS ---

        protected IvtSamplingSetupFunctionBase(ISetupContext context, MultiChannelPortSetup port, SmuSamplingSetup sampling,
                                               MultiChannelBiasSetup bias, IvtSamplingMonitorSetup monitor, AdcSetup adc,
                                               WaitTimeSetupStub wait, MultiChannelSpguSetup spgu,
                                               SelectorSemiconductorRelaySetup selectorRelay)
            : base(context)
        {
            Throw.ForNullArgs(port, sampling, bias, monitor, adc, wait, spgu, selectorRelay);
            this.port = port;
            this.sampling = sampling;
            this.bias = bias;
            this.monitor = monitor;
            this.adc = adc;
            this.wait = wait;
            this.spgu = spgu;
            this.selectorRelay = selectorRelay;
        }

        /// <summary>
        /// Copy constructor: every part is cloned.
        /// </summary>
        protected IvtSamplingSetupFunctionBase(IvtSamplingSetupFunctionBase x)
            : base(x)
        {
            port = (MultiChannelPortSetup)x.port.Clone();
            sampling = (SmuSamplingSetup)x.sampling.Clone();
            bias = (MultiChannelBiasSetup)x.bias.Clone();
            monitor = (IvtSamplingMonitorSetup)x.monitor.Clone();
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

        public SmuSamplingSetup Sampling
        {
            get { return sampling; }
        }

        public MultiChannelBiasSetup Bias
        {
            get { return bias; }
        }

        public IvtSamplingMonitorSetup Monitor
        {
            get { return monitor; }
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
        /// Brings the function into a consistent state for the given context: every part is set
        /// up and the SPGU setups are aligned to the SPGU bias channels.
        /// </summary>
        public void Preset(ISetupContext context)
        {
            Throw.ForNull(context);
            port.SetUp();
            sampling.SetUp();
            bias.SetUp();
            monitor.SetUp();
            adc.SetUp();
            wait.SetUp();
            spgu.Align(bias);
            spgu.SetUp();
            selectorRelay.SetUp();
        }

        /// <summary>
        /// The mode of the monitor part, which decides whether the monitors and converters are
        /// used.
        /// </summary>
        public IvtSamplingMonitorSetup.Modes SwitchMonitorMode()
        {
            return monitor.Mode;
        }

        /// <summary>
        /// The names of the measured data, in the order of the data stream: the sampling source's
        /// data, then the monitors' data.
        /// </summary>
        public DatumDescriptorSet CollectData()
        {
            DatumDescriptorSet data = new DatumDescriptorSet();
            sampling.CollectData(data);
            monitor.CollectData(data);
            return data;
        }

        /// <summary>
        /// The names of the data that a run of this function carries (see CollectData).
        /// </summary>
        public DatumDescriptorSet GetData()
        {
            return CollectData();
        }
    }
}
