/*
 * Holds the period, duration and pulse base of a pulse, each as a number in the base setup or as
 * script text evaluated later. Numeric setter overrides clear the matching script. Evaluate
 * assigns evaluated numbers through the base properties and keeps the script. Pack writes script
 * text or the number under fixed keys at index 0. Unpack reads text first and otherwise a number,
 * and a number the setup rejects is turned into script text instead of failing, so it can be
 * evaluated later.
 */
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    public class SmuVPulseScript : SmuVPulseSetup, ISmuVPulseScript, ISmuVPulseSetup, ISmuPulseScript, ISmuPulseSetup, IScript, IPackable
    {
        /// <summary>
        /// Pack and Unpack share these keys. Each is used only at index 0.
        /// </summary>
        private const string PeriodKey = "Measurement.Pulse.Period";
        private const string DurationKey = "Measurement.Pulse.Duration";
        private const string PulseBaseKey = "Measurement.Pulse.Base";

        private string periodScript;
        private string durationScript;
        private string pulseBaseScript;

        public SmuVPulseScript()
        {
            periodScript = null;
            durationScript = null;
            pulseBaseScript = null;
        }

        /// <summary>
        /// Used by Clone. It copies the three script fields along with the base state.
        /// </summary>
        protected SmuVPulseScript(SmuVPulseScript other)
            : base(other)
        {
            periodScript = other.periodScript;
            durationScript = other.durationScript;
            pulseBaseScript = other.pulseBaseScript;
        }

        public override IQualifiedDouble Period
        {
            get { return base.Period; }
            set
            {
                base.Period = value;
                // Setting a number drops the period script, so Pack writes Period.Value. Evaluate
                // bypasses this override to keep the script.
                periodScript = null;
            }
        }

        public string PeriodScript
        {
            get { return periodScript; }
            // Accepts any text without checks here.
            set { periodScript = value; }
        }

        public override IQualifiedDouble Duration
        {
            get { return base.Duration; }
            set
            {
                base.Duration = value;
                // Same rule for duration: a number replaces any script.
                durationScript = null;
            }
        }

        public string DurationScript
        {
            get { return durationScript; }
            set { durationScript = value; }
        }

        public override IQualifiedDouble PulseBase
        {
            get { return base.PulseBase; }
            set
            {
                base.PulseBase = value;
                // Same rule for pulse base: a number replaces any script.
                pulseBaseScript = null;
            }
        }

        public string PulseBaseScript
        {
            get { return pulseBaseScript; }
            set { pulseBaseScript = value; }
        }

        public override object Clone()
        {
            return new SmuVPulseScript(this);
        }

        /// <summary>
        /// Scripts are evaluated as period, duration, then pulse base. An exception stops the
        /// sequence with the earlier values already applied.
        /// </summary>
        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);
            EvaluatePeriodScript(context);
            EvaluateDurationScript(context);
            EvaluatePulseBaseScript(context);
        }

        /// <summary>
        /// Script text takes precedence over the number. Every key uses index 0, matching the
        /// single-key lookups in Unpack.
        /// </summary>
        public void Pack(IParameterPack package)
        {
            Throw.ForNull(package);

            if (PeriodScript != null)
                package.AddParameter(PeriodKey, 0, PeriodScript);
            else
                package.AddParameter(PeriodKey, 0, Period.Value);

            if (DurationScript != null)
                package.AddParameter(DurationKey, 0, DurationScript);
            else
                package.AddParameter(DurationKey, 0, Duration.Value);

            if (PulseBaseScript != null)
                package.AddParameter(PulseBaseKey, 0, PulseBaseScript);
            else
                package.AddParameter(PulseBaseKey, 0, PulseBase.Value);
        }

        /// <summary>
        /// A missing key leaves the current state. A present key's text becomes the script.
        /// Otherwise the number is read, seeded with the current value, and assigned, which clears
        /// the script.
        /// </summary>
        public void Unpack(IParameterPack package)
        {
            Throw.ForNull(package);

            Parameter periodParameter = package.Parameters[PeriodKey];
            if (periodParameter != null)
            {
                string text = null;
                periodParameter.GetValue(ref text);
                if (text != null)
                {
                    PeriodScript = text;
                }
                else
                {
                    double value = Period.Value;
                    periodParameter.GetValue(ref value);
                    try
                    {
                        Period = new FullScaleQualifiedDouble(value);
                    }
                    catch (SetupException)
                    {
                        // A rejected number is kept as its ToString text. For example, a period of
                        // 0.5 refused with SetupException becomes PeriodScript "0.5", which
                        // Evaluate later passes to the script context.
                        PeriodScript = value.ToString();
                    }
                }
            }

            Parameter durationParameter = package.Parameters[DurationKey];
            if (durationParameter != null)
            {
                string text = null;
                durationParameter.GetValue(ref text);
                if (text != null)
                {
                    DurationScript = text;
                }
                else
                {
                    double value = Duration.Value;
                    durationParameter.GetValue(ref value);
                    try
                    {
                        Duration = new FullScaleQualifiedDouble(value);
                    }
                    catch (SetupException)
                    {
                        // Same fallback for duration: the refused number survives as text rather
                        // than aborting the unpack.
                        DurationScript = value.ToString();
                    }
                }
            }

            Parameter pulseBaseParameter = package.Parameters[PulseBaseKey];
            if (pulseBaseParameter != null)
            {
                string text = null;
                pulseBaseParameter.GetValue(ref text);
                if (text != null)
                {
                    PulseBaseScript = text;
                }
                else
                {
                    double value = PulseBase.Value;
                    pulseBaseParameter.GetValue(ref value);
                    try
                    {
                        PulseBase = new FullScaleQualifiedDouble(value);
                    }
                    catch (SetupException)
                    {
                        // Same fallback for pulse base. The remaining keys have already been
                        // handled by this point.
                        PulseBaseScript = value.ToString();
                    }
                }
            }
        }

        private void EvaluatePeriodScript(IScriptContext context)
        {
            if (periodScript == null)
                return;
            try
            {
                // Assigns base.Period directly so the script survives. If evaluation throws,
                // nothing is assigned and the script stays set.
                base.Period = context.EvaluateAsNumeric(periodScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        private void EvaluateDurationScript(IScriptContext context)
        {
            if (durationScript == null)
                return;
            try
            {
                // Same pattern: the evaluated duration goes to the base property and the script is
                // kept.
                base.Duration = context.EvaluateAsNumeric(durationScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        private void EvaluatePulseBaseScript(IScriptContext context)
        {
            if (pulseBaseScript == null)
                return;
            try
            {
                // Same pattern: the evaluated pulse base goes to the base property and the script
                // is kept.
                base.PulseBase = context.EvaluateAsNumeric(pulseBaseScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }
    }
}
