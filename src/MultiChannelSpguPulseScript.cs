using System;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    /// <summary>
    /// Specifies the SPGU pulse output feature.
    /// </summary>
    public class MultiChannelSpguPulseScript: MultiChannelSpguPulseSetup, IMultiChannelSpguPulseScript
    {
        /// <summary>
        /// Constructs an SPGU pulse output setup, given no execution context.
        /// </summary>
        public MultiChannelSpguPulseScript(): this(new NullSetupContext())
        {
        }
        
        /// <summary>
        /// Constructs an SPGU pulse output setup, given an execution context.
        /// </summary>
        /// <param name="context">A non-<c>null</c> setup execution context.</param>
        public MultiChannelSpguPulseScript(ISetupContext context): base(context, new SpguPulseScriptSequence())
        {
            // The period starts with no script, so until one is set Pack writes the numeric Period
            // and Evaluate leaves the base period alone.
            periodScript = null;
        }
        
        /// <summary>
        /// Copy-constructs an SPGU pulse output setup.
        /// </summary>
        /// <param name="x">A non-<c>null</c> pulse output setup.</param>
        protected MultiChannelSpguPulseScript(MultiChannelSpguPulseScript x): base(x)
        {
            // A script is an immutable string, so sharing the reference keeps the copy independent
            // of this instance.
            periodScript = x.periodScript;
        }
        ISpguPulseScriptSequence IMultiChannelSpguPulseScript.Sequence
        {
            get
            {
                // The cast holds because the context constructor always passes a
                // SpguPulseScriptSequence to the base.
                return (ISpguPulseScriptSequence) base.Sequence;
            }
        }
        
        /// <summary>
        /// Gets or sets a sweep period that covers all the ports.  Setting this value overrides any value
        /// set through <see cref="MultiChannelSpguPulseScript.PeriodScript"/>; <c>null</c> is a legal value.
        /// </summary>
        public override IQualifiedDouble Period
        {
            get
            {
                return base.Period;
            }
            set
            {
                // Assigning a fixed period clears any pending script, so the last of Period and
                // PeriodScript to be set wins.
                base.Period = value;
                periodScript = null;
            }
        }
        
        /// <summary>
        /// Gets or sets a script that evaluates to a sweep period that covers all the ports.  Setting this value overrides any value
        /// set through <see cref="MultiChannelSpguPulseScript.Period"/>; <c>null</c> is a legal value.
        /// </summary>
        public string PeriodScript
        {
            get
            {
                return periodScript;
            }
            set
            {
                // The base Period is not touched here; it keeps its old value until Evaluate
                // replaces it from the script.
                periodScript = value;
            }
        }
        
        /// <summary>
        /// Creates a copy of this SPGU pulse output setup instance.
        /// </summary>
        /// <returns>A deep copy of this SPGU pulse output setup.</returns>
        public override object Clone()
        {
            return new MultiChannelSpguPulseScript(this);
        }
        
        /// <summary>
        /// Evaluates the script's premises against a given script execution context.
        /// </summary>
        /// <param name="context">A non-<c>null</c> script execution context.</param>
        /// <exception cref="NonNumericScriptException">If combined a numeric script contribution
        /// does not evaluate to a number.</exception>
        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);
            // The period is resolved before the ports so that a failing period script stops
            // evaluation before any port is changed.
            EvaluatePeriodScript(context);
            for(int i = 0; i < Sequence.Count; i++)
            {
                // Entries that are not SpguPulseScript carry no scripts and are skipped rather
                // than rejected.
                SpguPulseScript setup = Sequence[i] as SpguPulseScript;
                if(setup != null)
                {
                    setup.Evaluate(context);
                }
            }
        }
        
        /// <summary>
        /// Fills a parameter pack with data from this SPGU pulse output.
        /// </summary>
        /// <param name="package">A parameter pack to fill.</param>
        public void Pack(IParameterPack package)
        {
            Throw.ForNull(package);
            
            // A pending script is stored in place of the number, so the pack round-trips the
            // unevaluated text.
            if(periodScript != null)
            {
                package.AddParameter("Measurement.Spgu.Pulse.Period", 0, PeriodScript);
            }
            else
            {
                package.AddParameter("Measurement.Spgu.Pulse.Period", 0, Period.Value);
            }
            
            for(int i = 0; i < Sequence.Count; i++)
            {
                SpguPulseScript setup = Sequence[i] as SpguPulseScript;
                if(setup != null)
                {
                    // The sequence position is the parameter index, which Unpack later reads back
                    // as each sample's Index.
                    setup.Pack(package, i);
                }
            }
        }

        /// <summary>
        /// Populates an SPGU pulse output according to the given parameter pack.
        /// </summary>
        /// <param name="package">A non-<c>null</c> parameter pack.</param>
        public void Unpack(IParameterPack package)
        {
            Throw.ForNull(package);
            
            Parameter parameter = package.Parameters["Measurement.Spgu.Pulse.Period"];
            if(parameter != null)
            {
                string script = null;
                // A string value is taken as a script; when GetValue leaves the slot null the
                // parameter is read as a number instead.
                parameter.GetValue(ref script);
                if(script != null)
                {
                    periodScript = script;
                }
                else
                {
                    // The slot is preloaded with the current period so that it keeps that value if
                    // the parameter yields none.
                    double slot = Period.Value;
                    parameter.GetValue(ref slot);
                    try
                    {
                        SetPeriod(new FullScaleQualifiedDouble(slot));
                    }
                    catch(SetupException)
                    {
                        // A number that the setup rejects is kept as script text, so loading does
                        // not fail and the value is checked again at evaluation.
                        periodScript = slot.ToString();
                    }
                }
            }

            int[] positions = package.Parameters.IndicesOf("Measurement.Spgu.Pulse.PulseUnit.PulseType");
            // Only as many ports as both the pack and the sequence hold are read; extra entries on
            // either side are ignored.
            for(int i = 0, lim = Math.Min(positions.Length, Sequence.Count); i < lim; i++)
            {
                SpguPulseScript setup = Sequence[i] as SpguPulseScript;
                if(setup == null)
                {
                    // Unlike Pack and Evaluate, a port that is not a SpguPulseScript is an error
                    // here, because it could not take the unpacked values.
                    throw new InvalidOperationException();
                }
                Parameter sample = package.Parameters[positions[i]];
                setup.Unpack(package, sample.Index);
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
                // A script that is not numeric propagates as NonNumericScriptException, and the
                // period keeps its former value.
                SetPeriod(context.EvaluateAsNumeric(periodScript));
            }
            catch(NonNumericScriptException)
            {
                throw;
            }
        }
        
        private string periodScript;
    }
}
