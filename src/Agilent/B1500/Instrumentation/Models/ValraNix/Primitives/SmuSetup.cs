using System;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The base of the setups that belong to one SMU: holds the SMU, says whether the setup is of
    /// a current or a voltage (which gives its limits and datum name) and checks the values set
    /// against a range.
    /// </summary>
    public abstract class SmuSetup : Setup
    {
        // --- CONSTANTS ---

        /// <summary>
        /// The largest voltage an SMU forces or limits at.
        /// </summary>
        public const double MaxVoltage = 200.0;

        /// <summary>
        /// The largest current an SMU forces or limits at.
        /// </summary>
        public const double MaxCurrent = 1.0;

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

        // --- PROTECTED PROPERTIES ---

        /// <summary>
        /// True when the setup forces or measures a current, false for a voltage.
        /// </summary>
        protected abstract bool OfCurrent { get; }

        /// <summary>
        /// The largest magnitude of a forced value: of a current or of a voltage.
        /// </summary>
        protected double SourceLimit
        {
            get { return OfCurrent ? MaxCurrent : MaxVoltage; }
        }

        /// <summary>
        /// The largest magnitude of the compliance, a limit on the other quantity.
        /// </summary>
        protected double ComplianceLimit
        {
            get { return OfCurrent ? MaxVoltage : MaxCurrent; }
        }

        /// <summary>
        /// The SMU's name of the datum: its I name for a current, its V name for a voltage.
        /// </summary>
        protected string QuantityName
        {
            get { return OfCurrent ? smuDscr.IName : smuDscr.VName; }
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

        // --- INTERNAL METHODS ---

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
    }
}
