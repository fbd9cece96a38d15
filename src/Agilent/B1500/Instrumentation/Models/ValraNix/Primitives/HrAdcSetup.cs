using System;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// High-resolution converter: the integration mode (AUTO by default), one integration-time
    /// setting per mode (the mode selects the active one) and the auto-zero switch (on by default).
    /// </summary>
    public class HrAdcSetup : Setup
    {
        // --- CONSTRUCTORS ---
        public HrAdcSetup(ISetupContext context, HrAdcAutoIntegTimeSetup auto,
            HrAdcManualIntegTimeSetup manual, HrAdcPlcIntegTimeSetup plc)
            : base(context)
        {
            Throw.ForNullArgs(auto, manual, plc);
            this.auto = auto;
            this.manual = manual;
            this.plc = plc;
            mode = HrAdcIntegTimeSetup.IntegrationMode.Auto;
            autoZeroSwitch = Switch.On;
        }

        /// <summary>
        /// Copy constructor: the integration-time settings are cloned.
        /// </summary>
        protected HrAdcSetup(HrAdcSetup x)
            : base(x)
        {
            auto = (HrAdcAutoIntegTimeSetup) x.auto.Clone();
            manual = (HrAdcManualIntegTimeSetup) x.manual.Clone();
            plc = (HrAdcPlcIntegTimeSetup) x.plc.Clone();
            mode = x.mode;
            autoZeroSwitch = x.autoZeroSwitch;
        }

        // --- PUBLISHED PROPERTIES ---
        /// <summary>
        /// The integration mode, one of Modes; another descriptor raises ArgumentException, null
        /// ArgumentNullException.
        /// </summary>
        public virtual IDescriptor Mode
        {
            get { return mode; }
            set
            {
                Throw.ForNull(value);
                int index = Modes.IndexOf(value);
                if (index < 0)
                {
                    throw new ArgumentException();
                }
                mode = Modes[index];
            }
        }

        public IDescriptorSet Modes
        {
            get { return HrAdcIntegTimeSetup.IntegrationMode.Set; }
        }

        /// <summary>
        /// The integration-time setting of the current mode. Setting one of Auto, Manual, Plc
        /// selects its mode; any other object raises ArgumentException.
        /// </summary>
        public IHrAdcIntegTimeSetup IntegTime
        {
            get
            {
                if (mode.Equals(HrAdcIntegTimeSetup.IntegrationMode.Manual)) return manual;
                if (mode.Equals(HrAdcIntegTimeSetup.IntegrationMode.Plc)) return plc;
                return auto;
            }
            set
            {
                if (ReferenceEquals(value, auto)) Mode = HrAdcIntegTimeSetup.IntegrationMode.Auto;
                else if (ReferenceEquals(value, manual)) Mode = HrAdcIntegTimeSetup.IntegrationMode.Manual;
                else if (ReferenceEquals(value, plc)) Mode = HrAdcIntegTimeSetup.IntegrationMode.Plc;
                else throw new ArgumentException();
            }
        }

        public HrAdcAutoIntegTimeSetup Auto
        {
            get { return auto; }
        }

        public HrAdcManualIntegTimeSetup Manual
        {
            get { return manual; }
        }

        public HrAdcPlcIntegTimeSetup Plc
        {
            get { return plc; }
        }

        /// <summary>
        /// The auto-zero switch (a Switch descriptor); null is refused.
        /// </summary>
        public IDescriptor AutoZeroSwitch
        {
            get { return autoZeroSwitch; }
            set
            {
                Throw.ForNull(value);
                autoZeroSwitch = value;
            }
        }

        // --- PUBLISHED METHODS ---
        public override object Clone()
        {
            return new HrAdcSetup(this);
        }

        // --- PRIVATE FIELDS ---
        private readonly HrAdcAutoIntegTimeSetup auto;
        private readonly HrAdcManualIntegTimeSetup manual;
        private readonly HrAdcPlcIntegTimeSetup plc;
        private IDescriptor mode;
        private IDescriptor autoZeroSwitch;
    }
}
