using System;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The bias of one SMU: a current and a voltage bias on the same unit, of which Bias is the
    /// active one (the current bias at first), plus whether the bias follows a sweep (Dependent)
    /// and whether the SMU is in common mode (held by both biases). Both false at first.
    /// </summary>
    public class SmuIvBiasSetup : ChannelUnitBiasSetup
    {
        // --- CONSTRUCTORS ---
        public SmuIvBiasSetup(ISetupContext context, SmuDescriptor smuDscr,
            SmuIBiasSetup iBias, SmuVBiasSetup vBias)
            : base(context)
        {
            Throw.ForNullArgs(smuDscr, iBias, vBias);
            this.iBias = iBias;
            this.vBias = vBias;
            iBias.SmuDscr = smuDscr;
            vBias.SmuDscr = smuDscr;
            bias = iBias;
        }

        /// <summary>
        /// Copy constructor: both biases are cloned and the clone of the active one is active.
        /// </summary>
        protected SmuIvBiasSetup(SmuIvBiasSetup x)
            : base(x)
        {
            iBias = (SmuIBiasSetup) x.iBias.Clone();
            vBias = (SmuVBiasSetup) x.vBias.Clone();
            bias = ReferenceEquals(x.bias, x.vBias) ? (SmuBiasSetup) vBias : iBias;
            dependent = x.dependent;
        }

        // --- PUBLISHED PROPERTIES ---
        /// <summary>
        /// The SMU of both biases; setting it sets both. Null is refused.
        /// </summary>
        public SmuDescriptor SmuDscr
        {
            get { return iBias.SmuDscr; }
            set
            {
                Throw.ForNull(value);
                iBias.SmuDscr = value;
                vBias.SmuDscr = value;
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
        /// The active bias, IBias or VBias; any other object raises ArgumentException.
        /// </summary>
        public SmuBiasSetup Bias
        {
            get { return bias; }
            set
            {
                if (!ReferenceEquals(value, iBias) && !ReferenceEquals(value, vBias))
                {
                    throw new ArgumentException();
                }
                bias = value;
            }
        }

        public SmuIBiasSetup IBias
        {
            get { return iBias; }
        }

        public SmuVBiasSetup VBias
        {
            get { return vBias; }
        }

        /// <summary>
        /// True when the bias takes its values from a sweep on the same SMU.
        /// </summary>
        public bool Dependent
        {
            get { return dependent; }
            set { dependent = value; }
        }

        /// <summary>
        /// True when the SMU is a common (ground) terminal rather than a source; held by both
        /// biases, so setting it sets both.
        /// </summary>
        public bool InCommonMode
        {
            get { return bias.InCommonMode; }
            set
            {
                iBias.InCommonMode = value;
                vBias.InCommonMode = value;
            }
        }

        // --- PUBLISHED METHODS ---
        /// <summary>
        /// Makes both biases non-pulsed.
        /// </summary>
        public void ClearPulsed()
        {
            iBias.Pulsed = false;
            vBias.Pulsed = false;
        }

        public override object Clone()
        {
            return new SmuIvBiasSetup(this);
        }

        // --- PRIVATE FIELDS ---
        private readonly SmuIBiasSetup iBias;
        private readonly SmuVBiasSetup vBias;
        private SmuBiasSetup bias;
        private bool dependent;
    }
}
