using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The base of the setups that belong to one SMU: holds the SMU and checks the values set
    /// against a range.
    /// </summary>
    public abstract class SmuSetup : Setup
    {
        // --- PRIVATE FIELDS ---

        private SmuDescriptor smuDscr;

        // --- CONSTRUCTORS ---

        protected SmuSetup(ISetupContext context, SmuDescriptor smuDscr)
            : base(context)
        {
            Throw.ForNull(smuDscr);
            this.smuDscr = smuDscr;
        }

        protected SmuSetup(SmuSetup x)
            : base(x)
        {
            smuDscr = x.smuDscr;
        }

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// The SMU the setup belongs to; never null.
        /// </summary>
        public virtual SmuDescriptor SmuDscr
        {
            get { return smuDscr; }
            set
            {
                Throw.ForNull(value);
                smuDscr = value;
            }
        }

        // --- PROTECTED METHODS ---

        /// <summary>
        /// Returns the value when it lies in min..max (both included); SetupException otherwise
        /// (also for NaN), ArgumentNullException for null.
        /// </summary>
        protected IQualifiedDouble Check(IQualifiedDouble value, double min, double max, string name)
        {
            return CheckRange(value, min, max, name, smuDscr.ToString());
        }

        /// <summary>
        /// Range check shared by the SMU setups and the setups without an SMU.
        /// </summary>
        internal static IQualifiedDouble CheckRange(IQualifiedDouble value, double min, double max,
            string name, string owner)
        {
            Throw.ForNull(value);
            if (!(value.Value >= min && value.Value <= max))
            {
                throw new SetupException(string.Format("{0} of {1}: {2} is out of the range {3} to {4}.",
                    name, owner, value.Value, min, max));
            }
            return value;
        }

        /// <summary>
        /// The V name of the SMU, the name of a voltage it forces or measures.
        /// </summary>
        protected string VName
        {
            get { return ((SpaSmuDescriptor)smuDscr).VName; }
        }

        /// <summary>
        /// The I name of the SMU, the name of a current it forces or measures.
        /// </summary>
        protected string IName
        {
            get { return ((SpaSmuDescriptor)smuDscr).IName; }
        }
    }
}
