using System;
using System.Globalization;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The base of the SMU sweeps: compliance and power compliance, the datum name and the
    /// bias that follows the sweep. A power compliance of 0 (the default) is off.
    /// </summary>
    public abstract class SmuSweepSetup : SmuSetup
    {
        // --- CONSTANTS ---

        /// <summary>
        /// The largest power compliance, in watts.
        /// </summary>
        public const double MaxPowerCompliance = 20.0;

        /// <summary>
        /// The text that turns the power compliance off.
        /// </summary>
        public const string PowerComplianceOff = "OFF";

        // --- PRIVATE FIELDS ---

        private IQualifiedDouble compliance;
        private IQualifiedDouble powerCompliance;
        private SmuBiasSetup bias;

        // --- CONSTRUCTORS ---

        protected SmuSweepSetup(ISetupContext context, SmuDescriptor smuDscr)
            : base(context, smuDscr)
        {
            compliance = new FullScaleQualifiedDouble(
                OfCurrent ? SmuIBiasSetup.DefaultCompliance : SmuVBiasSetup.DefaultCompliance);
            powerCompliance = new FullScaleQualifiedDouble(0.0);
        }

        /// <summary>
        /// The copy follows no bias.
        /// </summary>
        protected SmuSweepSetup(SmuSweepSetup x)
            : base(x)
        {
            compliance = x.compliance;
            powerCompliance = x.powerCompliance;
        }

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// The compliance; within the compliance limit. An associated bias takes it too.
        /// </summary>
        public virtual IQualifiedDouble Compliance
        {
            get { return compliance; }
            set
            {
                compliance = Check(value, -ComplianceLimit, ComplianceLimit, "Compliance");
                UpdateBias();
            }
        }

        /// <summary>
        /// The power compliance in watts, 0..20; 0 is off.
        /// </summary>
        public virtual IQualifiedDouble PowerCompliance
        {
            get { return powerCompliance; }
            set { powerCompliance = Check(value, 0.0, MaxPowerCompliance, "Power compliance"); }
        }

        /// <summary>
        /// Whether the power compliance is on.
        /// </summary>
        public virtual bool PowerCompliant
        {
            get { return powerCompliance.Value > 0.0; }
        }

        /// <summary>
        /// The name of the forced datum: the V name of a voltage sweep, the I name of a current
        /// sweep.
        /// </summary>
        public string DatumName
        {
            get { return QuantityName; }
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// Sets the power compliance from text: "OFF" (any case) turns it off, a number sets it.
        /// Other text, or null, raises ArgumentException (ArgumentNullException for null); a
        /// number out of range raises SetupException.
        /// </summary>
        public void ParseAsPowerCompliance(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            if (string.Equals(text.Trim(), PowerComplianceOff, StringComparison.OrdinalIgnoreCase))
            {
                powerCompliance = new FullScaleQualifiedDouble(0.0);
                return;
            }
            double value;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw new ArgumentException("Not a power compliance: " + text, "text");
            }
            powerCompliance = Check(new FullScaleQualifiedDouble(value), 0.0, MaxPowerCompliance, "Power compliance");
        }

        // --- PROTECTED METHODS ---

        /// <summary>
        /// Makes the bias follow the sweep: it takes the first sweep value and the compliance
        /// now and whenever they change (its scripts stay).
        /// </summary>
        protected void AssociateBias(SmuBiasSetup value)
        {
            Throw.ForNull(value);
            bias = value;
            UpdateBias();
        }

        /// <summary>
        /// Takes the pulse whose timing the pulsed sweep outputs with; the pulse setup carries
        /// that timing itself, so the sweep only refuses null.
        /// </summary>
        protected void AssociatePulse(SmuPulseSetup value)
        {
            Throw.ForNull(value);
        }

        /// <summary>
        /// Passes the first sweep value and the compliance to the associated bias, if any.
        /// </summary>
        protected internal void UpdateBias()
        {
            if (bias != null)
            {
                bias.Follow(FirstValue, compliance);
            }
        }

        /// <summary>
        /// The first value of the sweep.
        /// </summary>
        protected abstract IQualifiedDouble FirstValue { get; }
    }
}
