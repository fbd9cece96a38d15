using System;
using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// Averaging of the high-speed converter in one mode: a coefficient, 1 by default. The
    /// high-speed converter is held only, never applied.
    /// </summary>
    public abstract class HsAdcAveragingSetupStub : IHsAdcAveragingSetup, ICloneable
    {
        // --- CONSTRUCTORS ---
        protected HsAdcAveragingSetupStub()
        {
            coeff = new FullScaleQualifiedDouble(1.0);
        }

        protected HsAdcAveragingSetupStub(HsAdcAveragingSetupStub x)
        {
            Throw.ForNull(x);
            coeff = x.coeff;
        }

        // --- PUBLISHED PROPERTIES ---
        /// <summary>
        /// The averaging coefficient; null is refused.
        /// </summary>
        public virtual IQualifiedDouble Coeff
        {
            get { return coeff; }
            set
            {
                Throw.ForNull(value);
                coeff = value;
            }
        }

        // --- PUBLISHED METHODS ---
        public abstract object Clone();

        // --- NESTED TYPES ---
        /// <summary>
        /// The averaging modes.
        /// </summary>
        public class AveragingMode
        {
            public static readonly IDescriptor Auto;
            public static readonly IDescriptor Manual;
            public static readonly IDescriptor Plc;
            public static readonly IDescriptorSet Set;

            static AveragingMode()
            {
                DescriptorSet set = new DescriptorSet();
                set.Add(Auto = new Descriptor("AUTO"));
                set.Add(Manual = new Descriptor("MANUAL"));
                set.Add(Plc = new Descriptor("PLC"));
                Set = set;
            }
        }

        // --- PRIVATE FIELDS ---
        private IQualifiedDouble coeff;
    }
}
