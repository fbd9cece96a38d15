using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Spa.Functions.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Functions
{
    /// <summary>
    /// The I/V sweep measurement function: besides the common parts, sweep sources, SMU pulse,
    /// monitors and timing.
    /// </summary>
    public abstract class IvSweepSetupFunctionBase : SetupFunctionBase
    {
        // --- FIELDS ---

        private IvSweepSourceSetup sweep;
        private SmuIvPulseSetup pulse;
        private IvSweepMonitorSetup monitor;
        private IvSweepTimingSetup timing;

        // --- CONSTRUCTORS ---

        protected IvSweepSetupFunctionBase(ISetupContext context, MultiChannelPortSetup port, IvSweepSourceSetup sweep,
                                           MultiChannelBiasSetup bias, SmuIvPulseSetup pulse, IvSweepMonitorSetup monitor,
                                           IvSweepTimingSetup timing, AdcSetup adc, WaitTimeSetupStub wait,
                                           MultiChannelSpguSetup spgu, SelectorSemiconductorRelaySetup selectorRelay)
            : base(context, port, bias, adc, wait, spgu, selectorRelay)
        {
            Throw.ForNullArgs(sweep, pulse, monitor, timing);
            this.sweep = sweep;
            this.pulse = pulse;
            this.monitor = monitor;
            this.timing = timing;
        }

        /// <summary>
        /// Copy constructor: every part is cloned.
        /// </summary>
        protected IvSweepSetupFunctionBase(IvSweepSetupFunctionBase x)
            : base(x)
        {
            sweep = (IvSweepSourceSetup)x.sweep.Clone();
            pulse = (SmuIvPulseSetup)x.pulse.Clone();
            monitor = (IvSweepMonitorSetup)x.monitor.Clone();
            timing = (IvSweepTimingSetup)x.timing.Clone();
        }

        // --- PUBLISHED PROPERTIES ---

        public IvSweepSourceSetup Sweep
        {
            get { return sweep; }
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

        // --- PUBLISHED METHODS ---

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
        public override DatumDescriptorSet CollectData()
        {
            DatumDescriptorSet data = new DatumDescriptorSet();
            sweep.CollectData(data);
            monitor.CollectData(data);
            return data;
        }
    }
}
