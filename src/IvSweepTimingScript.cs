/*
 * Hold and delay timing in which each time is either a fixed number or a script text. Assigning a
 * number through the public properties clears that time's script. Assigning a script leaves the
 * number alone until Evaluate replaces it with the script's numeric result, written to the base so
 * the script is kept. Pack writes the script when one is set and the number otherwise, and Unpack
 * first tries to read a string, then falls back to a number.
 */
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    public class IvSweepTimingScript : IvSweepTimingSetup, IIvSweepTimingScript
    {
        /// <summary>
        /// A null script means the stored numeric value is used as is.
        /// </summary>
        private string holdTimeScript;
        private string delayTimeScript;
        
        
        // --- CONSTRUCTORS ---
        
        public IvSweepTimingScript()
            : base(new NullSetupContext())
        {
            holdTimeScript = null;
            delayTimeScript = null;
        }
        
        
        protected IvSweepTimingScript(IvSweepTimingScript x)
            : base(x)
        {
            // The script strings are immutable, so the copy can share them with the source.
            holdTimeScript = x.holdTimeScript;
            delayTimeScript = x.delayTimeScript;
        }
        
        
        // --- PUBLISHED PROPERTIES ---
        
        public override IQualifiedDouble HoldTime
        {
            get { return base.HoldTime; }
            set
            {
                // Clearing the script keeps a later Evaluate from overwriting this number, and
                // makes Pack write the number instead.
                base.HoldTime = value;
                holdTimeScript = null;
            }
        }
        
        
        public string HoldTimeScript
        {
            get { return holdTimeScript; }
            // Setting a script does not change HoldTime until Evaluate runs.
            set { holdTimeScript = value; }
        }
        
        
        public override IQualifiedDouble DelayTime
        {
            get { return base.DelayTime; }
            set
            {
                // Same rule as HoldTime: an explicit value drops the delay script.
                base.DelayTime = value;
                delayTimeScript = null;
            }
        }
        
        
        public string DelayTimeScript
        {
            get { return delayTimeScript; }
            set { delayTimeScript = value; }
        }
        
        
        // --- PUBLISHED METHODS ---
        
        public override object Clone()
        {
            return new IvSweepTimingScript(this);
        }
        
        
        //Implements IScript.Evaluate
        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);
            
            // Hold is evaluated before delay. If the hold script fails, the delay is not
            // evaluated.
            EvaluateHoldTimeScript(context);
            EvaluateDelayTimeScript(context);
        }
        
        
        //Implements IPackable.Pack
        public void Pack(IParameterPack package)
        {
            Throw.ForNull(package);
            
            // A set script wins: the parameter carries the script text, otherwise the current
            // numeric value.
            if(HoldTimeScript != null)        package.AddParameter("Measurement.Timing.Hold", 0, HoldTimeScript);
            else                              package.AddParameter("Measurement.Timing.Hold", 0, HoldTime.Value);
            
            if(DelayTimeScript != null)       package.AddParameter("Measurement.Timing.Delay", 0, DelayTimeScript);
            else                              package.AddParameter("Measurement.Timing.Delay", 0, DelayTime.Value);
        }
        
        
        //Implements IPackable.Unpack
        public void Unpack(IParameterPack package)
        {
            Throw.ForNull(package);
            
            Parameter holdParameter = package.Parameters["Measurement.Timing.Hold"];
            if(null != holdParameter)
            {
                string script = null;
                // A non-null string means the parameter holds script text. Otherwise the value is
                // read as a number, starting from the current HoldTime.
                holdParameter.GetValue(ref script);
                if(null != script)
                {
                    // Only the script is stored; HoldTime keeps its current value until Evaluate.
                    HoldTimeScript = script;
                }
                else
                {
                    double holdTimeValue = HoldTime.Value;
                    holdParameter.GetValue(ref holdTimeValue);
                    // Assigning through the property clears any earlier hold script.
                    HoldTime = new FullScaleQualifiedDouble(holdTimeValue);
                }
            }
            
            Parameter delayParameter = package.Parameters["Measurement.Timing.Delay"];
            if(null != delayParameter)
            {
                string script = null;
                delayParameter.GetValue(ref script);
                if(null != script)
                {
                    // Same handling as hold: text becomes the script, and a number replaces
                    // DelayTime and clears its script.
                    DelayTimeScript = script;
                }
                else
                {
                    double delayTimeValue = DelayTime.Value;
                    delayParameter.GetValue(ref delayTimeValue);
                    DelayTime = new FullScaleQualifiedDouble(delayTimeValue);
                }
            }
        }
        
        
        // --- PRIVATE METHODS ---
        
        private void EvaluateHoldTimeScript(IScriptContext context)
        {
            // With no script, the current HoldTime is kept.
            if(holdTimeScript == null) return;
            
            try
            {
                // Writing to base.HoldTime skips the override, so the script survives for the next
                // Evaluate and Pack.
                base.HoldTime = context.EvaluateAsNumeric(holdTimeScript);
            }
            catch(NonNumericScriptException)
            {
                // A NonNumericScriptException from the script context reaches the caller
                // unchanged.
                throw;
            }
        }
        
        private void EvaluateDelayTimeScript(IScriptContext context)
        {
            if(delayTimeScript == null) return;
            
            try
            {
                // As with hold, writing the base property keeps delayTimeScript in place.
                base.DelayTime = context.EvaluateAsNumeric(delayTimeScript);
            }
            catch(NonNumericScriptException)
            {
                throw;
            }
        }
    }
}
