using System;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The pulse of the pulsed SMU: a current and a voltage pulse, of which Pulse is the active one
    /// (the current pulse at first).
    /// </summary>
    public class SmuIvPulseSetup : Setup
    {
        // --- CONSTRUCTORS ---
        public SmuIvPulseSetup(ISetupContext context, SmuDescriptor smuDscr,
            SmuIPulseSetup iPulse, SmuVPulseSetup vPulse)
            : base(context)
        {
            Throw.ForNullArgs(smuDscr, iPulse, vPulse);
            this.iPulse = iPulse;
            this.vPulse = vPulse;
            iPulse.SmuDscr = smuDscr;
            vPulse.SmuDscr = smuDscr;
            pulse = iPulse;
        }

        /// <summary>
        /// Copy constructor: both pulses are cloned and the clone of the active one is active.
        /// </summary>
        protected SmuIvPulseSetup(SmuIvPulseSetup x)
            : base(x)
        {
            iPulse = (SmuIPulseSetup) x.iPulse.Clone();
            vPulse = (SmuVPulseSetup) x.vPulse.Clone();
            pulse = ReferenceEquals(x.pulse, x.vPulse) ? (SmuPulseSetup) vPulse : iPulse;
        }

        // --- PUBLISHED PROPERTIES ---
        /// <summary>
        /// The active pulse, IPulse or VPulse; any other object raises ArgumentException.
        /// </summary>
        public SmuPulseSetup Pulse
        {
            get { return pulse; }
            set
            {
                if (!ReferenceEquals(value, iPulse) && !ReferenceEquals(value, vPulse))
                {
                    throw new ArgumentException();
                }
                pulse = value;
            }
        }

        public SmuIPulseSetup IPulse
        {
            get { return iPulse; }
        }

        public SmuVPulseSetup VPulse
        {
            get { return vPulse; }
        }

        // --- PUBLISHED METHODS ---
        /// <summary>
        /// Disables both pulses, so no SMU is pulsed.
        /// </summary>
        public void Disable()
        {
            iPulse.Enabled = false;
            vPulse.Enabled = false;
        }

        public override object Clone()
        {
            return new SmuIvPulseSetup(this);
        }

        // --- PRIVATE FIELDS ---
        private readonly SmuIPulseSetup iPulse;
        private readonly SmuVPulseSetup vPulse;
        private SmuPulseSetup pulse;
    }
}
