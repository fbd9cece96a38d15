using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Intrinsics;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The measurement ranging of an SMU: the ranging mode (auto by default) and the range
    /// boundary used by the other modes, and the converter it measures with. A value outside the allowed options raises
    /// SetupException.
    /// </summary>
    public abstract class SmuMonitorSetup : SmuSetup
    {
        // --- NESTED TYPES ---

        /// <summary>
        /// The converter that a monitor measures with: high-speed or high-resolution.
        /// </summary>
        public class Adc
        {
            public static readonly IDescriptor HighSpeed;
            public static readonly IDescriptor HighResolution;

            public static readonly IDescriptorSet Set;

            static Adc()
            {
                DescriptorSet set = new DescriptorSet();
                set.Add(HighSpeed = new Descriptor("HSADC"));
                set.Add(HighResolution = new Descriptor("HRADC"));
                Set = set;
            }
        }

        // --- PRIVATE FIELDS ---

        private IDescriptor rangingMode;
        private IDescriptor rangeBoundary;
        private IDescriptor adcType;

        // --- CONSTRUCTORS ---

        protected SmuMonitorSetup(ISetupContext context, SmuDescriptor smuDscr, string rangeBoundary)
            : base(context, smuDscr)
        {
            rangingMode = SmuRanging.Mode.Auto;
            this.rangeBoundary = DescriptorFinder.Find(rangeBoundary, RangeBoundaries);
            adcType = Adc.HighResolution;
        }

        protected SmuMonitorSetup(SmuMonitorSetup x)
            : base(x)
        {
            rangingMode = x.rangingMode;
            rangeBoundary = x.rangeBoundary;
            adcType = x.adcType;
        }

        // --- PUBLISHED PROPERTIES ---

        public virtual IDescriptor RangingMode
        {
            get { return rangingMode; }
            set { rangingMode = CheckOption(value, RangingModes, "Ranging mode"); }
        }

        public virtual IDescriptor RangeBoundary
        {
            get { return rangeBoundary; }
            set { rangeBoundary = CheckOption(value, RangeBoundaries, "Range"); }
        }

        /// <summary>
        /// The converter the monitor measures with, one of Adc.Set; high-resolution by default.
        /// </summary>
        public IDescriptor AdcType
        {
            get { return adcType; }
            set { adcType = CheckOption(value, Adc.Set, "ADC"); }
        }

        /// <summary>
        /// The allowed ranging modes.
        /// </summary>
        public IDescriptorSet RangingModes
        {
            get { return SmuRanging.Mode.Set; }
        }

        /// <summary>
        /// The allowed range boundaries, from the lowest range up.
        /// </summary>
        public abstract IDescriptorSet RangeBoundaries { get; }

        /// <summary>
        /// The name of the measured datum.
        /// </summary>
        public string DatumName
        {
            get { return QuantityName; }
        }

        // --- PROTECTED METHODS ---

        /// <summary>
        /// Returns the member of the options that reads as the value; SetupException if none,
        /// ArgumentNullException for null.
        /// </summary>
        protected IDescriptor CheckOption(IDescriptor value, IDescriptorSet options, string name)
        {
            Throw.ForNull(value);
            IDescriptor option = DescriptorFinder.Find(value.ToString(), options);
            if (option == null)
            {
                throw new SetupException(string.Format("{0} of {1}: {2} is not an option.",
                    name, SmuDscr, value));
            }
            return option;
        }

        /// <summary>
        /// Builds a descriptor set of the given names.
        /// </summary>
        protected static IDescriptorSet CreateSet(params string[] names)
        {
            DescriptorSet set = new DescriptorSet();
            foreach (string name in names)
            {
                set.Add(new Descriptor(name));
            }
            return set;
        }
    }
}
