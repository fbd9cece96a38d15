using System;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The primary sweep of an I/V sweep: a current and a voltage sweep, one of them in use
    /// (the voltage sweep by default), the abort condition (none by default), the output after
    /// the sweep (the start value by default) and whether the biases stay on (off by default).
    /// </summary>
    public class PrimaryIvSweepSetup : Setup
    {
        // --- NESTED TYPES ---

        /// <summary>
        /// When a sweep is aborted: never, at compliance, or at compliance or oscillation.
        /// </summary>
        public class SweepStopCriterion
        {
            public static readonly IDescriptor None;
            public static readonly IDescriptor Compliance;
            public static readonly IDescriptor Any;

            public static readonly IDescriptorSet Set;

            static SweepStopCriterion()
            {
                DescriptorSet set = new DescriptorSet();
                set.Add(None = new Descriptor("NONE"));
                set.Add(Compliance = new Descriptor("COMPLIANCE"));
                set.Add(Any = new Descriptor("ANY"));
                Set = set;
            }

            /// <summary>
            /// The criterion whose text is the value; null if none.
            /// </summary>
            public static IDescriptor FindInSet(string value)
            {
                return DescriptorFinder.Find(value, Set);
            }
        }

        /// <summary>
        /// The output after the sweep: the start or the stop value.
        /// </summary>
        public class PostSweepOutput
        {
            public static readonly IDescriptor Start;
            public static readonly IDescriptor Stop;

            public static readonly IDescriptorSet Set;

            static PostSweepOutput()
            {
                DescriptorSet set = new DescriptorSet();
                set.Add(Start = new Descriptor("START"));
                set.Add(Stop = new Descriptor("STOP"));
                Set = set;
            }

            /// <summary>
            /// The output whose text is the value; null if none.
            /// </summary>
            public static IDescriptor FindInSet(string value)
            {
                return DescriptorFinder.Find(value, Set);
            }
        }

        // --- PRIVATE FIELDS ---

        private readonly SmuPrimaryISweepSetup iSweep;
        private readonly SmuPrimaryVSweepSetup vSweep;
        private SmuPrimarySweepSetup sweep;
        private IDescriptor stopCondition;
        private IDescriptor postOutput;
        private IDescriptor biasRetention;

        // --- CONSTRUCTORS ---

        /// <summary>
        /// Both sweeps are put on the given SMU.
        /// </summary>
        public PrimaryIvSweepSetup(ISetupContext context, SmuDescriptor smuDscr,
            SmuPrimaryISweepSetup iSweep, SmuPrimaryVSweepSetup vSweep)
            : base(context)
        {
            Throw.ForNullArgs(smuDscr, iSweep, vSweep);
            this.iSweep = iSweep;
            this.vSweep = vSweep;
            iSweep.SmuDscr = smuDscr;
            vSweep.SmuDscr = smuDscr;
            sweep = vSweep;
            stopCondition = SweepStopCriterion.None;
            postOutput = PostSweepOutput.Start;
            biasRetention = Switch.Off;
        }

        /// <summary>
        /// The copy holds copies of both sweeps and uses the copy of the sweep in use.
        /// </summary>
        protected PrimaryIvSweepSetup(PrimaryIvSweepSetup x)
            : base(x)
        {
            iSweep = (SmuPrimaryISweepSetup)x.iSweep.Clone();
            vSweep = (SmuPrimaryVSweepSetup)x.vSweep.Clone();
            sweep = ReferenceEquals(x.sweep, x.iSweep) ? (SmuPrimarySweepSetup)iSweep : vSweep;
            stopCondition = x.stopCondition;
            postOutput = x.postOutput;
            biasRetention = x.biasRetention;
        }

        // --- PUBLISHED PROPERTIES ---

        public SmuPrimaryISweepSetup ISweep
        {
            get { return iSweep; }
        }

        public SmuPrimaryVSweepSetup VSweep
        {
            get { return vSweep; }
        }

        /// <summary>
        /// The sweep in use: ISweep or VSweep; ArgumentException for another.
        /// </summary>
        public SmuPrimarySweepSetup Sweep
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

        public virtual IDescriptor StopCondition
        {
            get { return stopCondition; }
            set { stopCondition = Option(value, StopConditions); }
        }

        public virtual IDescriptor PostOutput
        {
            get { return postOutput; }
            set { postOutput = Option(value, PostOutputs); }
        }

        /// <summary>
        /// Switch.On keeps the biases on after the sweep.
        /// </summary>
        public virtual IDescriptor BiasRetention
        {
            get { return biasRetention; }
            set { biasRetention = Option(value, Switch.Set); }
        }

        public IDescriptorSet StopConditions
        {
            get { return SweepStopCriterion.Set; }
        }

        public IDescriptorSet PostOutputs
        {
            get { return PostSweepOutput.Set; }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new PrimaryIvSweepSetup(this);
        }

        /// <summary>
        /// Adds the forced data of the sweep in use, then of the synchronous sweep when enabled.
        /// </summary>
        public void CollectData(DatumDescriptorSet data)
        {
            Throw.ForNull(data);
            data.Add(new DatumDescriptor(sweep.DatumName));
            if (sweep.Synchronous.Enabled)
            {
                data.Add(new DatumDescriptor(sweep.Synchronous.DatumName));
            }
        }

        // --- INTERNAL METHODS ---

        /// <summary>
        /// The member of the options that reads as the value; SetupException if none,
        /// ArgumentNullException for null.
        /// </summary>
        internal static IDescriptor Option(IDescriptor value, IDescriptorSet options)
        {
            Throw.ForNull(value);
            IDescriptor option = DescriptorFinder.Find(value.ToString(), options);
            if (option == null)
            {
                throw new SetupException(string.Format("{0} is not an option.", value));
            }
            return option;
        }
    }
}
