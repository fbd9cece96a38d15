using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// A sweep that follows the primary sweep: each of its values is offset + ratio times the
    /// primary value. Offset 0 and ratio 1 by default; the ratio lies in -10..10. Disabled until
    /// a channel takes it.
    /// </summary>
    public abstract class SmuSynchronousSweepSetup : SmuSweepSetup
    {
        // --- CONSTANTS ---

        public const double MaxRatio = 10.0;

        // --- PRIVATE FIELDS ---

        private IQualifiedDouble offset;
        private IQualifiedDouble ratio;
        private bool enabled;
        private SmuPrimarySweepSetup primary;

        // --- CONSTRUCTORS ---

        protected SmuSynchronousSweepSetup(ISetupContext context, SmuDescriptor smuDscr)
            : base(context, smuDscr)
        {
            offset = new FullScaleQualifiedDouble(0.0);
            ratio = new FullScaleQualifiedDouble(1.0);
        }

        /// <summary>
        /// The copy follows no primary sweep until one takes it.
        /// </summary>
        protected SmuSynchronousSweepSetup(SmuSynchronousSweepSetup x)
            : base(x)
        {
            offset = x.offset;
            ratio = x.ratio;
            enabled = x.enabled;
        }

        // --- PUBLISHED PROPERTIES ---

        public virtual IQualifiedDouble Offset
        {
            get { return offset; }
            set
            {
                offset = Check(value, -SourceLimit, SourceLimit, "Offset");
                UpdateBias();
            }
        }

        public virtual IQualifiedDouble Ratio
        {
            get { return ratio; }
            set
            {
                ratio = Check(value, -MaxRatio, MaxRatio, "Ratio");
                UpdateBias();
            }
        }

        /// <summary>
        /// The first value: offset + ratio * the primary start (offset alone without a primary).
        /// </summary>
        public IQualifiedDouble Start
        {
            get { return FirstValue; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        // --- INTERNAL PROPERTIES ---

        /// <summary>
        /// The primary sweep this one follows; set by the primary sweep.
        /// </summary>
        internal SmuPrimarySweepSetup Primary
        {
            get { return primary; }
            set { primary = value; }
        }

        // --- PROTECTED PROPERTIES ---

        protected override IQualifiedDouble FirstValue
        {
            get
            {
                double start = primary == null ? 0.0 : primary.Start.Value;
                return new FullScaleQualifiedDouble(offset.Value + ratio.Value * start);
            }
        }
    }
}
