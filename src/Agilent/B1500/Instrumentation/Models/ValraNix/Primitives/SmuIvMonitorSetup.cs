using System;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The monitor of one SMU: a current and a voltage monitor on the same unit, of which Monitor
    /// is the active one (the current monitor at first).
    /// </summary>
    public class SmuIvMonitorSetup : ChannelUnitMonitorSetup
    {
        // --- CONSTRUCTORS ---
        public SmuIvMonitorSetup(ISetupContext context, SmuDescriptor smuDscr,
            SmuIMonitorSetup iMonitor, SmuVMonitorSetup vMonitor)
            : base(context)
        {
            Throw.ForNullArgs(smuDscr, iMonitor, vMonitor);
            this.iMonitor = iMonitor;
            this.vMonitor = vMonitor;
            iMonitor.SmuDscr = smuDscr;
            vMonitor.SmuDscr = smuDscr;
            monitor = iMonitor;
        }

        /// <summary>
        /// Copy constructor: both monitors are cloned and the clone of the active one is active.
        /// </summary>
        protected SmuIvMonitorSetup(SmuIvMonitorSetup x)
            : base(x)
        {
            iMonitor = (SmuIMonitorSetup) x.iMonitor.Clone();
            vMonitor = (SmuVMonitorSetup) x.vMonitor.Clone();
            monitor = ReferenceEquals(x.monitor, x.vMonitor) ? (SmuMonitorSetup) vMonitor : iMonitor;
        }

        // --- PUBLISHED PROPERTIES ---
        /// <summary>
        /// The SMU of both monitors; setting it sets both. Null is refused.
        /// </summary>
        public SmuDescriptor SmuDscr
        {
            get { return iMonitor.SmuDscr; }
            set
            {
                Throw.ForNull(value);
                iMonitor.SmuDscr = value;
                vMonitor.SmuDscr = value;
            }
        }

        /// <summary>
        /// The SMU as a resource; only an SmuDescriptor is taken (ArgumentException otherwise).
        /// </summary>
        public override ResourceDescriptor ResDscr
        {
            get { return SmuDscr; }
            set { SmuDscr = Setup.AsUnit<SmuDescriptor>(value); }
        }

        /// <summary>
        /// The active monitor, IMonitor or VMonitor; any other object raises ArgumentException.
        /// </summary>
        public SmuMonitorSetup Monitor
        {
            get { return monitor; }
            set
            {
                if (!ReferenceEquals(value, iMonitor) && !ReferenceEquals(value, vMonitor))
                {
                    throw new ArgumentException();
                }
                monitor = value;
            }
        }

        public SmuIMonitorSetup IMonitor
        {
            get { return iMonitor; }
        }

        public SmuVMonitorSetup VMonitor
        {
            get { return vMonitor; }
        }

        // --- PUBLISHED METHODS ---
        public override object Clone()
        {
            return new SmuIvMonitorSetup(this);
        }

        // --- PRIVATE FIELDS ---
        private readonly SmuIMonitorSetup iMonitor;
        private readonly SmuVMonitorSetup vMonitor;
        private SmuMonitorSetup monitor;
    }
}
