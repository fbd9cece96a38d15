/*
 * Extends the SMU current pulse setup so that the pulse period, duration and base value can each
 * be a fixed number or a script evaluated to a number later. Assigning a number through a public
 * override clears that value's script. Evaluate writes its results through the base properties, so
 * scripts survive repeated evaluation. Pack writes the three entries at index 0, each as script
 * text when one is set and otherwise as the number, and Unpack restores them the same way. If the
 * setup refuses a number during Unpack, it is kept as script text so the value is not lost.
 */
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Functions.ServiceInterface;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Transport;
using Agilent.B1500.DataModels;
 
namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    public class SmuIPulseScript : SmuIPulseSetup,
                                   ISmuIPulseScript
    {
        /// <summary>
        /// Script for the pulse period. Null means the numeric Period stands.
        /// </summary>
        private string periodScript;
        private string durationScript;
        private string pulseBaseScript;

        public SmuIPulseScript()
        {
            // Starts with all three values numeric, since no script is set.
            periodScript = null;
            durationScript = null;
            pulseBaseScript = null;
        }

        protected SmuIPulseScript(SmuIPulseScript x)
            : base(x)
        {
            periodScript = x.periodScript;
            durationScript = x.durationScript;
            pulseBaseScript = x.pulseBaseScript;
        }

        public override IQualifiedDouble Period
        {
            get
            {
                return base.Period;
            }
            set
            {
                base.Period = value;
                // A numeric assignment replaces any pending period script. The evaluation code
                // writes base.Period so that it does not trigger this reset.
                periodScript = null;
            }
        }

        public string PeriodScript
        {
            get
            {
                return periodScript;
            }
            set
            {
                // Storing a script leaves the current Period unchanged until Evaluate runs.
                periodScript = value;
            }
        }

        public override IQualifiedDouble Duration
        {
            get
            {
                return base.Duration;
            }
            set
            {
                base.Duration = value;
                durationScript = null;
            }
        }

        public string DurationScript
        {
            get
            {
                return durationScript;
            }
            set
            {
                durationScript = value;
            }
        }

        public override IQualifiedDouble PulseBase
        {
            get
            {
                return base.PulseBase;
            }
            set
            {
                base.PulseBase = value;
                pulseBaseScript = null;
            }
        }

        public string PulseBaseScript
        {
            get
            {
                return pulseBaseScript;
            }
            set
            {
                pulseBaseScript = value;
            }
        }

        public override object Clone()
        {
            return new SmuIPulseScript(this);
        }

        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);
            // The scripts run in the order period, duration, base. A failing script stops the
            // sequence and leaves the earlier results assigned.
            EvaluatePeriodScript(context);
            EvaluateDurationScript(context);
            EvaluatePulseBaseScript(context);
        }

        public void Pack(IParameterPack package)
        {
            Throw.ForNull(package);

            // Unlike the bias and monitor setups, these entries carry no caller index and always
            // use 0.
            if(PeriodScript != null)
            {
                package.AddParameter("Measurement.Pulse.Period",
                0,
                PeriodScript)
                ;
            }
            else
            {
                package.AddParameter("Measurement.Pulse.Period", 0, Period.Value);
            }

            if(DurationScript != null)
            {
                package.AddParameter("Measurement.Pulse.Duration",
                0,
                DurationScript)
                ;
            }
            else
            {
                package.AddParameter("Measurement.Pulse.Duration", 0, Duration.Value);
            }

            if(PulseBaseScript != null)
            {
                package.AddParameter("Measurement.Pulse.Base",
                0,
                PulseBaseScript)
                ;
            }
            else
            {
                package.AddParameter("Measurement.Pulse.Base", 0, PulseBase.Value);
            }
        }

        public void Unpack(IParameterPack package)
        {
            Throw.ForNull(package);
            Parameter par;
            par = package.Parameters["Measurement.Pulse.Period"];

            if(par != null)
            {
                string script = null;
                // Each entry is first read as text. A null result means the entry holds a number,
                // which is then read with the current period as its seed.
                par.GetValue(ref script);

                if(script != null)
                {
                    PeriodScript = script;
                }
                else
                {
                    double period = Period.Value;
                    par.GetValue(ref period);

                    try
                    {
                        // If the setup rejects the period with a SetupException, the number is
                        // stored as its ToString text, formatted with the current culture. The
                        // value then survives the unpack and is checked again in Evaluate. For
                        // example, 0.001 becomes the script "0.001" under an invariant-style
                        // culture.
                        Period = new FullScaleQualifiedDouble(period);
                    }
                    catch(SetupException)
                    {
                        PeriodScript = period.ToString();
                    }
                }
            }

            // Duration and base follow the same read-text-then-number pattern, each independently
            // of the others.
            par = package.Parameters["Measurement.Pulse.Duration"];

            if(par != null)
            {
                string script = null;
                par.GetValue(ref script);

                if(script != null)
                {
                    DurationScript = script;
                }
                else
                {
                    double duration = Duration.Value;
                    par.GetValue(ref duration);

                    try
                    {
                        Duration = new FullScaleQualifiedDouble(duration);
                    }
                    catch(SetupException)
                    {
                        DurationScript = duration.ToString();
                    }
                }
            }

            par = package.Parameters["Measurement.Pulse.Base"];

            if(par != null)
            {
                string script = null;
                par.GetValue(ref script);

                if(script != null)
                {
                    PulseBaseScript = script;
                }
                else
                {
                    double pulseBase = PulseBase.Value;
                    par.GetValue(ref pulseBase);

                    try
                    {
                        // A rejected base value falls back to script text exactly as the period
                        // and duration do.
                        PulseBase = new FullScaleQualifiedDouble(pulseBase);
                    }
                    catch(SetupException)
                    {
                        PulseBaseScript = pulseBase.ToString();
                    }
                }
            }
        }

        private void EvaluatePeriodScript(IScriptContext context)
        {
            if(periodScript == null)
            {
                return;
            }

            try
            {
                // Writes base.Period so the script is not cleared. A script that does not produce
                // a number propagates its exception unchanged.
                base.Period = context.EvaluateAsNumeric(periodScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        private void EvaluateDurationScript(IScriptContext context)
        {
            if(durationScript == null)
            {
                return;
            }

            try
            {
                // Same as the period: the result goes to base.Duration so durationScript survives.
                base.Duration = context.EvaluateAsNumeric(durationScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        private void EvaluatePulseBaseScript(IScriptContext context)
        {
            if(pulseBaseScript == null)
            {
                return;
            }

            try
            {
                // Same pattern for the pulse base value, keeping pulseBaseScript set after
                // evaluation.
                base.PulseBase = context.EvaluateAsNumeric(pulseBaseScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }
    }
}
