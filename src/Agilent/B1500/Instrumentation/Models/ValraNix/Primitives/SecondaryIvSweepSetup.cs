using System;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The secondary sweep of an I/V sweep: a current and a voltage sweep, one of them in use
    /// (the voltage sweep by default); both are disabled until a channel takes one.
    /// </summary>
    public class SecondaryIvSweepSetup : Setup
    {
        // --- PRIVATE FIELDS ---

        private readonly SmuSecondaryISweepSetup iSweep;
        private readonly SmuSecondaryVSweepSetup vSweep;
        private SmuSecondarySweepSetup sweep;

        // --- CONSTRUCTORS ---

        /// <summary>
        /// Both sweeps are put on the given SMU.
        /// </summary>
        public SecondaryIvSweepSetup(ISetupContext context, SmuDescriptor smuDscr,
            SmuSecondaryISweepSetup iSweep, SmuSecondaryVSweepSetup vSweep)
            : base(context)
        {
            Throw.ForNullArgs(smuDscr, iSweep, vSweep);
            this.iSweep = iSweep;
            this.vSweep = vSweep;
            iSweep.SmuDscr = smuDscr;
            vSweep.SmuDscr = smuDscr;
            sweep = vSweep;
        }

        /// <summary>
        /// The copy holds copies of both sweeps and uses the copy of the sweep in use.
        /// </summary>
        protected SecondaryIvSweepSetup(SecondaryIvSweepSetup x)
            : base(x)
        {
            iSweep = (SmuSecondaryISweepSetup)x.iSweep.Clone();
            vSweep = (SmuSecondaryVSweepSetup)x.vSweep.Clone();
            sweep = ReferenceEquals(x.sweep, x.iSweep) ? (SmuSecondarySweepSetup)iSweep : vSweep;
        }

        // --- PUBLISHED PROPERTIES ---

        public SmuSecondaryISweepSetup ISweep
        {
            get { return iSweep; }
        }

        public SmuSecondaryVSweepSetup VSweep
        {
            get { return vSweep; }
        }

        /// <summary>
        /// The sweep in use: ISweep or VSweep; ArgumentException for another.
        /// </summary>
        public SmuSecondarySweepSetup Sweep
        {
            get { return sweep; }
            set
            {
                Throw.ForNull(value);
                if (!ReferenceEquals(value, iSweep) && !ReferenceEquals(value, vSweep))
                {
                    throw new ArgumentException("Not a sweep of this setup.", "value");
                }
                sweep = value;
            }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SecondaryIvSweepSetup(this);
        }

        /// <summary>
        /// Disables both sweeps, so there is no secondary sweep.
        /// </summary>
        public void Disable()
        {
            iSweep.Enabled = false;
            vSweep.Enabled = false;
        }

        /// <summary>
        /// Adds the forced datum of the sweep in use when it is enabled.
        /// </summary>
        public void CollectData(DatumDescriptorSet data)
        {
            Throw.ForNull(data);
            if (sweep.Enabled)
            {
                data.Add(new DatumDescriptor(sweep.DatumName));
            }
        }
    }
}
