/*
 * Adds optional script text to each secondary sweep setting, namely start, step width, step count,
 * compliance and power compliance, on top of the typed values in the SmuSecondaryISweepSetup base.
 * Typed setters clear the matching script, and a non-null script marks that setting as pending.
 * Evaluate turns pending scripts into numbers through an IScriptContext, applying step width and
 * count in one SetStep call when both are scripts. Pack and Unpack carry each setting through an
 * IParameterPack as either script text or a double.
 */
using System;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    public class SmuSecondaryISweepScript : SmuSecondaryISweepSetup, ISmuSecondaryISweepScript
    {

        /// <summary>
        /// Scripts start null, so each setting begins as the base default with nothing pending.
        /// </summary>
        public SmuSecondaryISweepScript()
            : base()
        {
            startScript = null;
            stepWidthScript = null;
            stepCountScript = null;
            complianceScript = null;            
            powerComplianceScript = null;            
        }

        /// <summary>
        /// Copies the base state and shares the five immutable script strings, so the copy keeps
        /// x's pending scripts.
        /// </summary>
        protected SmuSecondaryISweepScript(SmuSecondaryISweepScript x)
            : base(x)
        {
            startScript = x.startScript;
            stepWidthScript = x.stepWidthScript;
            stepCountScript = x.stepCountScript;
            complianceScript = x.complianceScript;            
            powerComplianceScript = x.powerComplianceScript;            
        }

        #region SmuSecondarySweepScript Members

        public override IQualifiedDouble Start
        {
            get
            {
                return base.Start;
            }
            set
            {
                base.Start = value;
                // Assigning a typed start drops any start script; Stop then returns the base value
                // again if no step script is pending either.
                StartScript = null;
            }
        }

        public string StartScript
        {
            get
            {
                return startScript;
            }
            set
            {
                startScript = value;
            }
        }

        public override IQualifiedDouble Stop
        {
            get
            {
                // Read-only here: while a start, step width or step count script is pending it
                // returns NaN with an InvalidValidityQualifier instead of base.Stop. Compliance
                // scripts do not affect it, and because Evaluate leaves the scripts set the NaN
                // persists after evaluation too.
                if ((startScript != null) || (stepWidthScript != null) || (stepCountScript != null))
                {
                    return new FullScaleQualifiedDouble(double.NaN, 
                                                        new InvalidValidityQualifier());
                }
                return base.Stop;
            }
        }

        public override IQualifiedDouble StepWidth
        {
            get
            {
                return base.StepWidth;
            }
            set
            {
                base.StepWidth = value;
                // Same pairing as Start: the typed setter clears the step width script, while
                // StepWidthScript only stores text.
                StepWidthScript = null;
            }
        }

        public string StepWidthScript
        {
            get
            {
                return stepWidthScript;
            }
            set
            {
                stepWidthScript = value;
            }
        }

        public override IQualifiedDouble StepCount
        {
            get
            {
                return base.StepCount;
            }
            set
            {
                base.StepCount = value;
                // Same pairing as Start for the step count.
                StepCountScript = null;
            }
        }

        public string StepCountScript
        {
            get
            {
                return stepCountScript;
            }
            set
            {
                stepCountScript = value;
            }
        }

        public override IQualifiedDouble Compliance
        {
            get
            {
                return base.Compliance;
            }
            set
            {
                base.Compliance = value;
                // Same pairing as Start for the compliance.
                ComplianceScript = null;
            }
        }

        public string ComplianceScript
        {
            get
            {
                return complianceScript;
            }
            set
            {
                complianceScript = value;
            }
        }

        public override IQualifiedDouble PowerCompliance
        {
            get
            {
                return base.PowerCompliance;
            }
            set
            {
                base.PowerCompliance = value;
                // Clears the script through the PowerComplianceScript setter, so null goes through
                // ParseAsPowerCompliance before being stored.
                PowerComplianceScript = null;
            }
        }

        public string PowerComplianceScript
        {
            get
            {
                return powerComplianceScript;
            }
            // Text that ParseAsPowerCompliance accepts is applied there and clears the script; only
            // text it rejects with ArgumentException, null among it, is stored as the script.
            set
            {
                try
                {
                    ParseAsPowerCompliance(value);
                    powerComplianceScript = null;
                }
                catch (ArgumentException)
                {
                    powerComplianceScript = value;
                }
            }
        }

        #endregion

        /// <summary>
        /// The copy carries pending scripts with it and needs its own Evaluate.
        /// </summary>
        public override object Clone()
        {
            return new SmuSecondaryISweepScript(this);
        }

        /// <summary>
        /// Applies start, then both step settings, then compliance, then power compliance; each
        /// helper returns when its script is null. The first exception stops the run with earlier
        /// settings already applied, and the scripts remain set afterwards.
        /// </summary>
        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);

            EvaluateStartScript(context);
            EvaluateStepScripts(context);
            EvaluateComplianceScript(context);
            EvaluatePowerComplianceScript(context);
        }

        /// <summary>
        /// Step count is packed before step width; Unpack reads every key by name, so this order
        /// does not affect it.
        /// </summary>
        public void Pack(IParameterPack package)
        {
            Throw.ForNull(package);

            if (StartScript != null)
            {
                package.AddParameter("Measurement.Secondary.Start", StartScript);
            }
            else
            {
                package.AddParameter("Measurement.Secondary.Start", Start.Value);
            }

            if (StepCountScript != null)
            {
                package.AddParameter("Measurement.Secondary.Count", StepCountScript);
            }
            else
            {
                package.AddParameter("Measurement.Secondary.Count", StepCount.Value);
            }

            if (StepWidthScript != null)
            {
                package.AddParameter("Measurement.Secondary.Step", StepWidthScript);
            }
            else
            {
                package.AddParameter("Measurement.Secondary.Step", StepWidth.Value);
            }

            if (ComplianceScript != null)
            {
                package.AddParameter("Measurement.Secondary.Compliance", ComplianceScript);
            }
            else
            {
                package.AddParameter("Measurement.Secondary.Compliance", Compliance.Value);
            } 
            
            if (PowerComplianceScript != null)
            {
                package.AddParameter("Measurement.Secondary.PowerCompliance", PowerComplianceScript);
            }
            else
            {
                package.AddParameter("Measurement.Secondary.PowerCompliance", PowerCompliance.Value);
            } 
        }

        /// <summary>
        /// A key absent from the package leaves its setting unchanged. Unlike power compliance,
        /// start and compliance numbers are assigned without catching SetupException, so a rejected
        /// value reaches the caller.
        /// </summary>
        public void Unpack(IParameterPack package)
        {
            Throw.ForNull(package);

            Parameter startParameter = package.Parameters["Measurement.Secondary.Start"];
            if (startParameter != null)
            {
                string startText = null;
                startParameter.GetValue(ref startText);
                if (startText != null)
                {
                    StartScript = startText;
                }
                else
                {
                    double startValue = Start.Value;
                    startParameter.GetValue(ref startValue);
                    Start = new FullScaleQualifiedDouble(startValue);
                }
            }

            Parameter stepParameter = package.Parameters["Measurement.Secondary.Step"];
            Parameter countParameter = package.Parameters["Measurement.Secondary.Count"];
            // When both step keys are present they are read together, so a text and number mix can
            // be applied through one SetStep call; a lone key is applied on its own.
            if ((stepParameter != null) && (countParameter != null))
            {
                UnpackStep(stepParameter, countParameter);
            }
            else if (stepParameter != null)
            {
                UnpackStepWidth(stepParameter);
            }
            else if (countParameter != null)
            {
                UnpackStepCount(countParameter);
            }

            Parameter compliance = package.Parameters["Measurement.Secondary.Compliance"];
            if (compliance != null)
            {
                string complianceText = null;
                compliance.GetValue(ref complianceText);
                if (complianceText != null)
                {
                    ComplianceScript = complianceText;
                }
                else
                {
                    double complianceValue = Compliance.Value;
                    compliance.GetValue(ref complianceValue);
                    Compliance = new FullScaleQualifiedDouble(complianceValue);
                }
            }

            Parameter powerCompliance = package.Parameters["Measurement.Secondary.PowerCompliance"];
            if (powerCompliance != null)
            {
                string powerComplianceText = null;
                powerCompliance.GetValue(ref powerComplianceText);
                if (powerComplianceText != null)
                {
                    // Goes through the PowerComplianceScript setter, so text that
                    // ParseAsPowerCompliance accepts is applied at once and leaves no script.
                    PowerComplianceScript = powerComplianceText;
                }
                else
                {
                    double powerComplianceValue = PowerCompliance.Value;
                    powerCompliance.GetValue(ref powerComplianceValue);
                    try
                    {
                        PowerCompliance = new FullScaleQualifiedDouble(powerComplianceValue);
                    }
                    catch (SetupException)
                    {
                        // A rejected number is written to the field directly, skipping
                        // ParseAsPowerCompliance, and is evaluated as a numeric script later.
                        powerComplianceScript = powerComplianceValue.ToString();
                    }
                }
            }
        }


        /// <summary>
        /// Reads both text and double from each parameter, the doubles seeded with the current
        /// values, then picks one of four cases by which parameters carried text.
        /// </summary>
        private void UnpackStep(Parameter width, Parameter count)
        {
            string stepWidthText = null;
            double stepWidthValue = StepWidth.Value;
            width.GetValue(ref stepWidthText);
            width.GetValue(ref stepWidthValue);
            string stepCountText = null;
            double stepCountValue = StepCount.Value;
            count.GetValue(ref stepCountText);
            count.GetValue(ref stepCountValue);
            if ((stepWidthText == null) && (stepCountText == null))
            {
                // Both numeric: width and count are applied together.
                SetStep(new FullScaleQualifiedDouble(stepWidthValue), 
                        new FullScaleQualifiedDouble(stepCountValue));
            }
            else if ((stepWidthText != null) && (stepCountText == null))
            {
                // Width is a script: the count is applied with a width of 0, and the width script
                // is recorded after SetStep. Example: width text "vs" with count 11 gives
                // SetStep(0, 11); at Evaluate only stepWidthScript is pending, so base.StepWidth
                // is set from it.
                SetStep(new FullScaleQualifiedDouble(0), 
                        new FullScaleQualifiedDouble(stepCountValue));
                StepWidthScript = stepWidthText;
            }
            else if ((stepWidthText == null) && (stepCountText != null))
            {
                // Count is a script: the width is applied with a count of 1, then the count script
                // is recorded for Evaluate to replace the count.
                SetStep(new FullScaleQualifiedDouble(stepWidthValue), 
                        new FullScaleQualifiedDouble(1));
                StepCountScript = stepCountText;
            }
            else
            {
                // Both scripts: the typed values are left alone, and EvaluateStepScripts later
                // applies both in one SetStep.
                StepWidthScript = stepWidthText;
                StepCountScript = stepCountText;
            }            
        }

        /// <summary>
        /// Lone step width: text becomes the script, otherwise the number goes through the typed
        /// setter with no SetupException handling.
        /// </summary>
        private void UnpackStepWidth(Parameter item)
        {
            string widthText = null;
            item.GetValue(ref widthText);
            if (widthText != null)
            {
                StepWidthScript = widthText;
            }
            else
            {
                double widthValue = StepWidth.Value;
                item.GetValue(ref widthValue);
                StepWidth = new FullScaleQualifiedDouble(widthValue);
            }            
        }

        /// <summary>
        /// Lone step count: handled like the lone step width.
        /// </summary>
        private void UnpackStepCount(Parameter item)
        {
            string countText = null;
            item.GetValue(ref countText);
            if (countText != null)
            {
                StepCountScript = countText;
            }
            else
            {
                double countValue = StepCount.Value;
                item.GetValue(ref countValue);
                StepCount = new FullScaleQualifiedDouble(countValue);
            }            
        }

        /// <summary>
        /// Evaluates the start script as a number and writes base.Start, so the script stays;
        /// NonNumericScriptException reaches the caller.
        /// </summary>
        private void EvaluateStartScript(IScriptContext context)
        {
            if (startScript == null)
            {
                return;
            }

            try
            {
                base.Start = context.EvaluateAsNumeric(startScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        /// <summary>
        /// With both step scripts pending they are evaluated, width first, and passed to SetStep
        /// together; otherwise the count and then the width script are applied one at a time
        /// through the base setters. NonNumericScriptException from either script propagates.
        /// </summary>
        private void EvaluateStepScripts(IScriptContext context)
        {
            if ((stepCountScript != null) && (stepWidthScript != null))
            {
                SetStep(context.EvaluateAsNumeric(stepWidthScript), context.EvaluateAsNumeric(stepCountScript));
                return;
            }

            EvaluateStepCountScript(context);
            EvaluateStepWidthScript(context);
        }

        /// <summary>
        /// Writes base.StepCount, keeping the script.
        /// </summary>
        private void EvaluateStepCountScript(IScriptContext context)
        {
            if (stepCountScript == null)
            {
                return;
            }

            try
            {
                base.StepCount = context.EvaluateAsNumeric(stepCountScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        /// <summary>
        /// Writes base.StepWidth, keeping the script.
        /// </summary>
        private void EvaluateStepWidthScript(IScriptContext context)
        {
            if (stepWidthScript == null)
            {
                return;
            }

            try
            {
                base.StepWidth = context.EvaluateAsNumeric(stepWidthScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        /// <summary>
        /// Numeric evaluation written to base.Compliance.
        /// </summary>
        private void EvaluateComplianceScript(IScriptContext context)
        {
            if (complianceScript == null)
            {
                return;
            }
            try
            {
                base.Compliance = context.EvaluateAsNumeric(complianceScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        /// <summary>
        /// Numeric evaluation written to base.PowerCompliance, bypassing ParseAsPowerCompliance.
        /// </summary>
        private void EvaluatePowerComplianceScript(IScriptContext context)
        {
            if (powerComplianceScript == null)
            {
                return;
            }
            try
            {
                base.PowerCompliance = context.EvaluateAsNumeric(powerComplianceScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        #region Fields
        /// <summary>
        /// Each field is null for a plain typed setting and holds expression text while that
        /// setting awaits Evaluate.
        /// </summary>
        private string startScript;             
        private string stepWidthScript; 
        private string stepCountScript; 
        private string complianceScript;
        private string powerComplianceScript;  
        #endregion
    
    }
}
