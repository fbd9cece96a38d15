using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Spa.Functions.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Functions
{
    /// <summary>
    /// The I/V-t sampling measurement function: besides the common parts, the sampling source and
    /// monitors.
    /// </summary>
    public abstract class IvtSamplingSetupFunctionBase : SetupFunctionBase
    {
        // --- FIELDS ---

        private SmuSamplingSetup sampling;
        private IvtSamplingMonitorSetup monitor;

        // --- CONSTRUCTORS ---

        protected IvtSamplingSetupFunctionBase(ISetupContext context, MultiChannelPortSetup port, SmuSamplingSetup sampling,
                                               MultiChannelBiasSetup bias, IvtSamplingMonitorSetup monitor, AdcSetup adc,
                                               WaitTimeSetupStub wait, MultiChannelSpguSetup spgu,
                                               SelectorSemiconductorRelaySetup selectorRelay)
            : base(context, port, bias, adc, wait, spgu, selectorRelay)
        {
            Throw.ForNullArgs(sampling, monitor);
            this.sampling = sampling;
            this.monitor = monitor;
        }

        /// <summary>
        /// Copy constructor: every part is cloned.
        /// </summary>
        protected IvtSamplingSetupFunctionBase(IvtSamplingSetupFunctionBase x)
            : base(x)
        {
            sampling = (SmuSamplingSetup)x.sampling.Clone();
            monitor = (IvtSamplingMonitorSetup)x.monitor.Clone();
        }

        // --- PUBLISHED PROPERTIES ---

        public SmuSamplingSetup Sampling
        {
            get { return sampling; }
        }

        public IvtSamplingMonitorSetup Monitor
        {
            get { return monitor; }
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// The names of the measured data, in the order of the data stream: the sampling source's
        /// data, then the monitors' data.
        /// </summary>
        public override DatumDescriptorSet CollectData()
        {
            DatumDescriptorSet data = new DatumDescriptorSet();
            sampling.CollectData(data);
            monitor.CollectData(data);
            return data;
        }
    }
}
