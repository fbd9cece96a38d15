using System.Collections.Generic;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The SPGU part of a measurement function: run control, pulse output and output impedance.
    /// The SPGU channels are those of the SPGU bias setups (see Align).
    /// </summary>
    public class MultiChannelSpguSetup : Setup
    {
        // --- FIELDS ---

        private SpguRunControlSetup runControl;
        private MultiChannelSpguPulseSetup pulse;
        private MultiChannelSpguOutputImpedanceSetup outputImpedance;

        // --- CONSTRUCTORS ---

        public MultiChannelSpguSetup(ISetupContext context)
            : this(context, new SpguRunControlSetup(context), new MultiChannelSpguPulseSetup(context),
                   new MultiChannelSpguOutputImpedanceSetup(context))
        {
        }

        public MultiChannelSpguSetup(ISetupContext context, SpguRunControlSetup runControl,
                                     MultiChannelSpguPulseSetup pulse, MultiChannelSpguOutputImpedanceSetup outputImpedance)
            : base(context)
        {
            Throw.ForNullArgs(runControl, pulse, outputImpedance);
            this.runControl = runControl;
            this.pulse = pulse;
            this.outputImpedance = outputImpedance;
        }

        protected MultiChannelSpguSetup(MultiChannelSpguSetup x)
            : base(x)
        {
            runControl = (SpguRunControlSetup)x.runControl.Clone();
            pulse = (MultiChannelSpguPulseSetup)x.pulse.Clone();
            outputImpedance = (MultiChannelSpguOutputImpedanceSetup)x.outputImpedance.Clone();
        }

        // --- PUBLISHED PROPERTIES ---

        public SpguRunControlSetup RunControl
        {
            get { return runControl; }
        }

        public MultiChannelSpguPulseSetup Pulse
        {
            get { return pulse; }
        }

        public MultiChannelSpguOutputImpedanceSetup OutputImpedance
        {
            get { return outputImpedance; }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new MultiChannelSpguSetup(this);
        }

        /// <summary>
        /// Makes the pulse and output impedance sequences hold one setup for each SPGU bias setup
        /// of the given bias, in the bias order: existing setups are kept, missing ones created,
        /// and those of SPGUs no longer biased dropped.
        /// </summary>
        public void Align(MultiChannelBiasSetup bias)
        {
            Throw.ForNull(bias);
            List<SpguDescriptor> units = new List<SpguDescriptor>();
            BiasSetupSequence sequence = bias.Sequence;
            for (int i = 0; i < sequence.Count; i++)
            {
                SpguVBiasSetup spguBias = sequence[i] as SpguVBiasSetup;
                if (spguBias != null)
                {
                    units.Add(spguBias.SpguDscr);
                }
            }
            SpguDescriptor[] spgus = units.ToArray();
            pulse.Sequence.Align(Context, spgus);
            outputImpedance.Sequence.Align(Context, spgus);
        }
    }
}
