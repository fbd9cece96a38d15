using System;
using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// High-speed converter, held but never applied: the averaging mode (AUTO by default) and one
    /// averaging setting per mode, the mode selecting the active one.
    /// </summary>
    public class HsAdcSetupStub : Setup
    {
        // --- CONSTRUCTORS ---
        public HsAdcSetupStub(ISetupContext context, HsAdcAutoAveragingSetupStub auto,
            HsAdcManualAveragingSetupStub manual, HsAdcPlcAveragingSetupStub plc)
            : base(context)
        {
            Throw.ForNullArgs(auto, manual, plc);
            this.auto = auto;
            this.manual = manual;
            this.plc = plc;
            mode = HsAdcAveragingSetupStub.AveragingMode.Auto;
        }

        /// <summary>
        /// Copy constructor: the averaging settings are cloned.
        /// </summary>
        protected HsAdcSetupStub(HsAdcSetupStub x)
            : base(x)
        {
            auto = (HsAdcAutoAveragingSetupStub) x.auto.Clone();
            manual = (HsAdcManualAveragingSetupStub) x.manual.Clone();
            plc = (HsAdcPlcAveragingSetupStub) x.plc.Clone();
            mode = x.mode;
        }

        // --- PUBLISHED PROPERTIES ---
        /// <summary>
        /// The averaging mode, one of HsAdcAveragingSetupStub.AveragingMode.Set; another
        /// descriptor raises ArgumentException, null ArgumentNullException.
        /// </summary>
        public virtual IDescriptor Mode
        {
            get { return mode; }
            set
            {
                Throw.ForNull(value);
                IDescriptorSet modes = HsAdcAveragingSetupStub.AveragingMode.Set;
                int index = modes.IndexOf(value);
                if (index < 0)
                {
                    throw new ArgumentException();
                }
                mode = modes[index];
            }
        }

        /// <summary>
        /// The averaging setting of the current mode. Setting one of Auto, Manual, Plc selects its
        /// mode; any other object raises ArgumentException.
        /// </summary>
        public IHsAdcAveragingSetup Averaging
        {
            get
            {
                if (mode.Equals(HsAdcAveragingSetupStub.AveragingMode.Manual)) return manual;
                if (mode.Equals(HsAdcAveragingSetupStub.AveragingMode.Plc)) return plc;
                return auto;
            }
            set
            {
                if (ReferenceEquals(value, auto)) Mode = HsAdcAveragingSetupStub.AveragingMode.Auto;
                else if (ReferenceEquals(value, manual)) Mode = HsAdcAveragingSetupStub.AveragingMode.Manual;
                else if (ReferenceEquals(value, plc)) Mode = HsAdcAveragingSetupStub.AveragingMode.Plc;
                else throw new ArgumentException();
            }
        }

        public HsAdcAutoAveragingSetupStub Auto
        {
            get { return auto; }
        }

        public HsAdcManualAveragingSetupStub Manual
        {
            get { return manual; }
        }

        public HsAdcPlcAveragingSetupStub Plc
        {
            get { return plc; }
        }

        // --- PUBLISHED METHODS ---
        public override object Clone()
        {
            return new HsAdcSetupStub(this);
        }

        // --- PRIVATE FIELDS ---
        private readonly HsAdcAutoAveragingSetupStub auto;
        private readonly HsAdcManualAveragingSetupStub manual;
        private readonly HsAdcPlcAveragingSetupStub plc;
        private IDescriptor mode;
    }
}
