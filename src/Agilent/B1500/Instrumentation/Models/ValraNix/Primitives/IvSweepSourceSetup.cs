using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The sweep sources of an I/V sweep: the primary and the secondary sweep, and the name of
    /// the index datum (empty, the default, for none).
    /// </summary>
    public class IvSweepSourceSetup : Setup
    {
        // --- CONSTANTS ---

        /// <summary>
        /// The most samples of a measurement: primary samples times secondary steps.
        /// </summary>
        public const int MaxMonitoringTotalCount = 100001;

        // --- PRIVATE FIELDS ---

        private readonly PrimaryIvSweepSetup primary;
        private readonly SecondaryIvSweepSetup secondary;
        private string indexName;

        // --- CONSTRUCTORS ---

        public IvSweepSourceSetup(ISetupContext context, PrimaryIvSweepSetup primary, SecondaryIvSweepSetup secondary)
            : base(context)
        {
            Throw.ForNullArgs(primary, secondary);
            this.primary = primary;
            this.secondary = secondary;
            indexName = string.Empty;
        }

        /// <summary>
        /// The copy holds copies of both sweeps.
        /// </summary>
        protected IvSweepSourceSetup(IvSweepSourceSetup x)
            : base(x)
        {
            primary = (PrimaryIvSweepSetup)x.primary.Clone();
            secondary = (SecondaryIvSweepSetup)x.secondary.Clone();
            indexName = x.indexName;
        }

        // --- PUBLISHED PROPERTIES ---

        public PrimaryIvSweepSetup Primary
        {
            get { return primary; }
        }

        public SecondaryIvSweepSetup Secondary
        {
            get { return secondary; }
        }

        /// <summary>
        /// The name of the index datum; empty for none.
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
        /// The number of samples: primary samples times the secondary steps when the secondary
        /// sweep is enabled.
        /// </summary>
        public int MonitoringTotalCount
        {
            get
            {
                int count = primary.Sweep.SampleCount;
                return secondary.Sweep.Enabled ? count * secondary.Sweep.Count : count;
            }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new IvSweepSourceSetup(this);
        }

        /// <summary>
        /// Adds the forced data of the primary, synchronous and secondary sweeps, then the index
        /// when it has a name.
        /// </summary>
        public void CollectData(DatumDescriptorSet data)
        {
            Throw.ForNull(data);
            primary.CollectData(data);
            secondary.CollectData(data);
            if (indexName.Length > 0)
            {
                data.Add(new DatumDescriptor(indexName));
            }
        }

        // --- PROTECTED METHODS ---

        /// <summary>
        /// SetupException when the primary sweep has more than 10001 steps or the measurement
        /// more than 100001 samples.
        /// </summary>
        protected void AssertMonitoringTotalCountInRange()
        {
            int steps = (int)primary.Sweep.StepCount.Value;
            if (steps > SmuPrimarySweepSetup.MaxStepCount)
            {
                throw new SetupException(string.Format("The primary sweep has {0} steps, more than {1}.",
                    steps, SmuPrimarySweepSetup.MaxStepCount));
            }
            int total = MonitoringTotalCount;
            if (total > MaxMonitoringTotalCount)
            {
                throw new SetupException(string.Format("The sweep has {0} samples, more than {1}.",
                    total, MaxMonitoringTotalCount));
            }
        }
    }
}
