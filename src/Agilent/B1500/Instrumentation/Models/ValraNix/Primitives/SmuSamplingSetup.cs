using System;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The timing of an I/V-t sampling: Count samples (1..100001, 100 by default) at the given
    /// interval (0.1 ms..65.535 s, 2 ms by default), on a linear or log time scale, after the hold
    /// times (0..655.35 s); how the biases step up, what is output after sampling (the base by
    /// default) and whether the biases stay on (off by default). Sample i is taken at
    /// i * Interval on the linear scale, at Interval * 10^(i / n) on a log scale of n samples per
    /// decade.
    /// </summary>
    public class SmuSamplingSetup : Setup
    {
        // --- NESTED TYPES ---

        /// <summary>
        /// The output after sampling: the base or the source value of the biases.
        /// </summary>
        public class PostSamplingOutput
        {
            public static readonly IDescriptor Base;
            public static readonly IDescriptor Source;

            public static readonly IDescriptorSet Set;

            static PostSamplingOutput()
            {
                DescriptorSet set = new DescriptorSet();
                set.Add(Base = new Descriptor("BASE"));
                set.Add(Source = new Descriptor("SOURCE"));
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

        // --- CONSTANTS ---

        public const double MinInterval = 1e-4;
        public const double MaxInterval = 65.535;
        public const int MaxCount = 100001;
        public const double MaxHoldTime = 655.35;

        // --- PRIVATE FIELDS ---

        private IDescriptor scale;
        private IQualifiedDouble interval;
        private IQualifiedDouble count;
        private IQualifiedDouble holdTime;
        private IQualifiedDouble baseHoldTime;
        private IDescriptor stepping;
        private IDescriptor postOutput;
        private IDescriptor biasRetention;
        private string indexName;

        // --- CONSTRUCTORS ---

        public SmuSamplingSetup(ISetupContext context)
            : base(context)
        {
            scale = SmuSamplingMode.Linear;
            interval = new FullScaleQualifiedDouble(2e-3);
            count = new IntegralQualifiedDouble(100.0);
            holdTime = new FullScaleQualifiedDouble(0.0);
            baseHoldTime = new FullScaleQualifiedDouble(0.0);
            stepping = SamplingStepMode.Simultaneous;
            postOutput = PostSamplingOutput.Base;
            biasRetention = Switch.Off;
            indexName = string.Empty;
        }

        protected SmuSamplingSetup(SmuSamplingSetup x)
            : base(x)
        {
            scale = x.scale;
            interval = x.interval;
            count = x.count;
            holdTime = x.holdTime;
            baseHoldTime = x.baseHoldTime;
            stepping = x.stepping;
            postOutput = x.postOutput;
            biasRetention = x.biasRetention;
            indexName = x.indexName;
        }

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// The time scale, one of SmuSamplingMode.Set.
        /// </summary>
        public virtual IDescriptor Scale
        {
            get { return scale; }
            set { scale = PrimaryIvSweepSetup.Option(value, SmuSamplingMode.Set); }
        }

        public virtual IQualifiedDouble Interval
        {
            get { return interval; }
            set { interval = SmuSetup.CheckRange(value, MinInterval, MaxInterval, "Interval", "Sampling"); }
        }

        /// <summary>
        /// The number of samples, a whole number 1..100001; a fraction is rounded.
        /// </summary>
        public virtual IQualifiedDouble Count
        {
            get { return count; }
            set
            {
                SmuSetup.CheckRange(value, 1.0, MaxCount, "Count", "Sampling");
                count = new IntegralQualifiedDouble(Math.Round(value.Value));
            }
        }

        /// <summary>
        /// The time of the last sample.
        /// </summary>
        public virtual IQualifiedDouble Duration
        {
            get { return new FullScaleQualifiedDouble(TimeOf(SampleCount - 1)); }
        }

        public virtual IQualifiedDouble HoldTime
        {
            get { return holdTime; }
            set { holdTime = SmuSetup.CheckRange(value, 0.0, MaxHoldTime, "Hold time", "Sampling"); }
        }

        /// <summary>
        /// The time the base values are held before the sources are output.
        /// </summary>
        public virtual IQualifiedDouble BaseHoldTime
        {
            get { return baseHoldTime; }
            set { baseHoldTime = SmuSetup.CheckRange(value, 0.0, MaxHoldTime, "Base hold time", "Sampling"); }
        }

        /// <summary>
        /// How the biases step from base to source, one of SamplingStepMode.Set.
        /// </summary>
        public virtual IDescriptor Stepping
        {
            get { return stepping; }
            set { stepping = PrimaryIvSweepSetup.Option(value, SamplingStepMode.Set); }
        }

        public virtual IDescriptor PostOutput
        {
            get { return postOutput; }
            set { postOutput = PrimaryIvSweepSetup.Option(value, PostSamplingOutput.Set); }
        }

        /// <summary>
        /// Switch.On keeps the biases on after sampling.
        /// </summary>
        public virtual IDescriptor BiasRetention
        {
            get { return biasRetention; }
            set { biasRetention = PrimaryIvSweepSetup.Option(value, Switch.Set); }
        }

        /// <summary>
        /// The name of the index datum; empty (the default) for none.
        /// </summary>
        public string IndexName
        {
            get { return indexName; }
            set
            {
                Throw.ForNull(value);
                indexName = value;
            }
        }

        /// <summary>
        /// The number of samples as an integer.
        /// </summary>
        public int SampleCount
        {
            get { return (int)count.Value; }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SmuSamplingSetup(this);
        }

        /// <summary>
        /// The position (from 1) of the first sample taken at or after the given time: 1 for NaN
        /// or a time not after the first sample, SampleCount + 1 when no sample is that late. An
        /// EventStopCondition of this count fires on that sample, so the samples before the time
        /// (an enable delay) are skipped.
        /// </summary>
        public int GetSampleCount(IQualifiedDouble time)
        {
            Throw.ForNull(time);
            int n = 0;
            while (n < SampleCount && TimeOf(n) < time.Value)
            {
                n++;
            }
            return n + 1;
        }

        /// <summary>
        /// Adds the index datum when it has a name.
        /// </summary>
        public void CollectData(DatumDescriptorSet data)
        {
            Throw.ForNull(data);
            if (indexName.Length > 0)
            {
                data.Add(new DatumDescriptor(indexName));
            }
        }

        // --- PRIVATE METHODS ---

        private double TimeOf(int index)
        {
            if (scale.Equals(SmuSamplingMode.Linear))
            {
                return index * interval.Value;
            }
            return interval.Value * Math.Pow(10.0, (double)index / SmuPrimarySweepSetup.StepsPerDecade(scale));
        }
    }
}
