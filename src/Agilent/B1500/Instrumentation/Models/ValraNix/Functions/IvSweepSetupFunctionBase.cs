using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Spa.Functions;
using Agilent.B1500.Instrumentation.Models.Spa.Functions.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Functions
{
    /// <summary>
    /// The I/V sweep measurement function: ports, sweep sources, biases, SMU pulse, monitors,
    /// timing, converters, wait time, SPGUs and selector relays. It owns these parts and copies
    /// them when it is cloned.
    /// </summary>
    public abstract class IvSweepSetupFunctionBase : Setup, IMeasurementFunction
    {
        // --- FIELDS ---

        private MultiChannelPortSetup port;
        private IvSweepSourceSetup sweep;
        private MultiChannelBiasSetup bias;
        private SmuIvPulseSetup pulse;
        private IvSweepMonitorSetup monitor;
        private IvSweepTimingSetup timing;
        private AdcSetup adc;
        private WaitTimeSetupStub wait;
        private MultiChannelSpguSetup spgu;
        private SelectorSemiconductorRelaySetup selectorRelay;

        // --- CONSTRUCTORS ---

        protected IvSweepSetupFunctionBase(ISetupContext context, MultiChannelPortSetup port, IvSweepSourceSetup sweep,
                                           MultiChannelBiasSetup bias, SmuIvPulseSetup pulse, IvSweepMonitorSetup monitor,
                                           IvSweepTimingSetup timing, AdcSetup adc, WaitTimeSetupStub wait,
                                           MultiChannelSpguSetup spgu, SelectorSemiconductorRelaySetup selectorRelay)
            : base(context)
        {
            Throw.ForNullArgs(port, sweep, bias, pulse, monitor, timing, adc, wait, spgu, selectorRelay);
            this.port = port;
            this.sweep = sweep;
            this.bias = bias;
            this.pulse = pulse;
            this.monitor = monitor;
            this.timing = timing;
            this.adc = adc;
            this.wait = wait;
            this.spgu = spgu;
            this.selectorRelay = selectorRelay;
        }

        /// <summary>
        /// Copy constructor: every part is cloned.
        /// </summary>
        protected IvSweepSetupFunctionBase(IvSweepSetupFunctionBase x)
            : base(x)
        {
            port = (MultiChannelPortSetup)x.port.Clone();
            sweep = (IvSweepSourceSetup)x.sweep.Clone();
            bias = (MultiChannelBiasSetup)x.bias.Clone();
            pulse = (SmuIvPulseSetup)x.pulse.Clone();
            monitor = (IvSweepMonitorSetup)x.monitor.Clone();
            timing = (IvSweepTimingSetup)x.timing.Clone();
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

        public IvSweepSourceSetup Sweep
        {
            get { return sweep; }
        }

        public MultiChannelBiasSetup Bias
        {
            get { return bias; }
        }

        public SmuIvPulseSetup Pulse
        {
            get { return pulse; }
        }

        public IvSweepMonitorSetup Monitor
        {
            get { return monitor; }
        }

        public IvSweepTimingSetup Timing
        {
            get { return timing; }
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
            sweep.SetUp();
            bias.SetUp();
            pulse.SetUp();
            monitor.SetUp();
            timing.SetUp();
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
        public IvSweepMonitorSetup.Modes SwitchMonitorMode()
        {
            return monitor.Mode;
        }

        /// <summary>
        /// The names of the measured data, in the order of the data stream: the sweep sources'
        /// data, then the monitors' data.
        /// </summary>
        public DatumDescriptorSet CollectData()
        {
            DatumDescriptorSet data = new DatumDescriptorSet();
            sweep.CollectData(data);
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
