using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Spa.Intrinsics;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The current measurement ranging of an SMU: ranges 1pA..1A (100mA by default) and the
    /// range rating, net by default, whose coefficient (an integer 1..99, 50 by default) applies
    /// to the other ratings.
    /// </summary>
    public class SmuIMonitorSetup : SmuMonitorSetup, ISmuMonitorSetup
    {
        // --- CONSTANTS ---

        /// <summary>
        /// The current ranges, from the lowest up.
        /// </summary>
        public static readonly IDescriptorSet Ranges = CreateSet("1pA", "10pA", "100pA", "1nA", "10nA",
            "100nA", "1uA", "10uA", "100uA", "1mA", "10mA", "100mA", "1A");

        public const int MinRangeRatingCoeff = 1;
        public const int MaxRangeRatingCoeff = 99;

        // --- PRIVATE FIELDS ---

        private IDescriptor rangeRating;
        private IQualifiedDouble rangeRatingCoeff;

        // --- CONSTRUCTORS ---

        /// <summary>
        /// A monitor of a virtual SMU without context.
        /// </summary>
        public SmuIMonitorSetup()
            : this(new NullSetupContext(), SmuDescriptor.CreateVirtual())
        {
        }

        public SmuIMonitorSetup(ISetupContext context, SmuDescriptor smuDscr)
            : base(context, smuDscr, "100mA")
        {
            rangeRating = SmuRanging.IRating.Net;
            rangeRatingCoeff = new IntegralQualifiedDouble(50.0);
        }

        protected SmuIMonitorSetup(SmuIMonitorSetup x)
            : base(x)
        {
            rangeRating = x.rangeRating;
            rangeRatingCoeff = x.rangeRatingCoeff;
        }

        // --- PUBLISHED PROPERTIES ---

        public override IDescriptorSet RangeBoundaries
        {
            get { return Ranges; }
        }

        /// <summary>
        /// The allowed range ratings.
        /// </summary>
        public IDescriptorSet RangeRatings
        {
            get { return SmuRanging.IRating.Set; }
        }

        public virtual IDescriptor RangeRating
        {
            get { return rangeRating; }
            set { rangeRating = CheckOption(value, RangeRatings, "Range rating"); }
        }

        /// <summary>
        /// The rating coefficient, a whole number in 1..99; a fraction is rounded.
        /// </summary>
        public virtual IQualifiedDouble RangeRatingCoeff
        {
            get { return rangeRatingCoeff; }
            set
            {
                Check(value, MinRangeRatingCoeff, MaxRangeRatingCoeff, "Range rating coefficient");
                rangeRatingCoeff = new IntegralQualifiedDouble(System.Math.Round(value.Value));
            }
        }

        /// <summary>
        /// The rating coefficient as an integer.
        /// </summary>
        public int RangeRatingCoeffValue
        {
            get { return (int)rangeRatingCoeff.Value; }
            set { RangeRatingCoeff = new IntegralQualifiedDouble(value); }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            return new SmuIMonitorSetup(this);
        }

        // --- PROTECTED PROPERTIES ---

        protected override bool OfCurrent
        {
            get { return true; }
        }
    }
}
