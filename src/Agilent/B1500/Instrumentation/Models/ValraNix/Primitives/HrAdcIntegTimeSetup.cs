using System;
using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// Integration time of the high-resolution converter in one mode: a coefficient (1 by default).
    /// </summary>
    public abstract class HrAdcIntegTimeSetup : IHrAdcIntegTimeSetup, ICloneable
    {
        // --- CONSTRUCTORS ---
        protected HrAdcIntegTimeSetup()
        {
            coeff = new FullScaleQualifiedDouble(1.0);
        }

        protected HrAdcIntegTimeSetup(HrAdcIntegTimeSetup x)
        {
            Throw.ForNull(x);
            coeff = x.coeff;
        }

        // --- PUBLISHED PROPERTIES ---
        /// <summary>
        /// The coefficient of the mode's time unit; null is refused.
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

        // --- PROTECTED METHODS ---
        /// <summary>
        /// Called once the coefficient is evaluated; Coeff is the setting in use, so nothing more
        /// is kept.
        /// </summary>
        protected void CommitSetting()
        {
        }

        // --- NESTED TYPES ---
        /// <summary>
        /// The integration modes; the strings are the packed text.
        /// </summary>
        public class IntegrationMode
        {
            public static readonly IDescriptor Auto;
            public static readonly IDescriptor Manual;
            public static readonly IDescriptor Plc;
            public static readonly IDescriptorSet Set;

            static IntegrationMode()
            {
                DescriptorSet set = new DescriptorSet();
                set.Add(Auto = new Descriptor("AUTO"));
                set.Add(Manual = new Descriptor("MANUAL"));
                set.Add(Plc = new Descriptor("PLC"));
                Set = set;
            }

            /// <summary>
            /// Exact match on the string form; null when nothing matches.
            /// </summary>
            public static IDescriptor FindInSet(string value)
            {
                return DescriptorFinder.Find(value, Set);
            }
        }

        // --- PRIVATE FIELDS ---
        private IQualifiedDouble coeff;
    }
}
