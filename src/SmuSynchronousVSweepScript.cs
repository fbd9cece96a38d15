/*
 * Holds the offset, ratio, compliance and power compliance of a synchronous sweep, each as a
 * number in the base setup or as script text that is turned into a number later. Each numeric
 * setter override clears its script. Evaluate assigns through the base properties, so the script
 * text survives and can be evaluated again. Pack writes script text where present and the number
 * otherwise, under fixed keys at index 0. Unpack reverses this by reading text first and falling
 * back to a number.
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
    public class SmuSynchronousVSweepScript : SmuSynchronousVSweepSetup, ISmuSynchronousVSweepScript, ISmuSynchronousVSweepSetup, ISmuSynchronousSweepScript, ISmuSynchronousSweepSetup, IScript, IPackable
    {
        /// <summary>
        /// Pack and Unpack share these keys. Changing one means packages written with the old key
        /// are no longer read back into that value.
        /// </summary>
        private const string OffsetKey = "Measurement.Synchronous.Offset";
        private const string RatioKey = "Measurement.Synchronous.Ratio";
        private const string ComplianceKey = "Measurement.Synchronous.Compliance";
        private const string PowerComplianceKey = "Measurement.Synchronous.PowerCompliance";

        /// <summary>
        /// A null field means the base value is used as a plain number. A non-null field takes
        /// precedence over the number in Pack and is applied by Evaluate.
        /// </summary>
        private string offsetScript;
        private string ratioScript;
        private string complianceScript;
        private string powerComplianceScript;

        public SmuSynchronousVSweepScript()
        {
            offsetScript = null;
            ratioScript = null;
            complianceScript = null;
            powerComplianceScript = null;
        }

        /// <summary>
        /// Used by Clone, so a clone carries the same pending script texts as the source along with
        /// the base state.
        /// </summary>
        protected SmuSynchronousVSweepScript(SmuSynchronousVSweepScript other)
            : base(other)
        {
            offsetScript = other.offsetScript;
            ratioScript = other.ratioScript;
            complianceScript = other.complianceScript;
            powerComplianceScript = other.powerComplianceScript;
        }

        public override IQualifiedDouble Offset
        {
            get { return base.Offset; }
            set
            {
                base.Offset = value;
                // Setting a number drops any script, so Pack writes this value instead of stale
                // text. The Ratio, Compliance and PowerCompliance overrides below follow the same
                // rule. Evaluate assigns base.Offset directly to avoid clearing its own script.
                offsetScript = null;
            }
        }

        /// <summary>
        /// The plain setter keeps any text as a script without checking it, even text that reads as
        /// a number.
        /// </summary>
        public string OffsetScript
        {
            get { return offsetScript; }
            set { offsetScript = value; }
        }

        public override IQualifiedDouble Ratio
        {
            get { return base.Ratio; }
            set
            {
                base.Ratio = value;
                ratioScript = null;
            }
        }

        public string RatioScript
        {
            get { return ratioScript; }
            set { ratioScript = value; }
        }

        public override IQualifiedDouble Compliance
        {
            get { return base.Compliance; }
            set
            {
                base.Compliance = value;
                complianceScript = null;
            }
        }

        public string ComplianceScript
        {
            get { return complianceScript; }
            set { complianceScript = value; }
        }

        public override IQualifiedDouble PowerCompliance
        {
            get { return base.PowerCompliance; }
            set
            {
                base.PowerCompliance = value;
                powerComplianceScript = null;
            }
        }

        /// <summary>
        /// Unlike the other script properties, this setter first runs the text through the base
        /// power compliance parser. Exceptions other than ArgumentException are not caught and
        /// reach the caller.
        /// </summary>
        public string PowerComplianceScript
        {
            get { return powerComplianceScript; }
            set
            {
                try
                {
                    // If the text parses as a power compliance it is stored as a number and the
                    // script is cleared. Only text the parser rejects with
                    // ArgumentException is kept as a script.
                    base.ParseAsPowerCompliance(value);
                    powerComplianceScript = null;
                }
                catch (ArgumentException)
                {
                    powerComplianceScript = value;
                }
            }
        }

        public override bool PowerCompliant
        {
            // This reports false while a power compliance script is stored, whatever the base
            // value says. Evaluate leaves the script in place, so this stays false after
            // evaluation until a number is assigned or the parsing setter clears the script.
            get { return powerComplianceScript == null && base.PowerCompliant; }
        }

        public override object Clone()
        {
            // The copy constructor makes the returned object a SmuSynchronousVSweepScript rather
            // than a base setup.
            return new SmuSynchronousVSweepScript(this);
        }

        /// <summary>
        /// Scripts are evaluated as offset, ratio, compliance, then power compliance. If one
        /// throws, the earlier values are already applied and the later ones are left unevaluated.
        /// </summary>
        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);
            EvaluateOffsetScript(context);
            EvaluateRatioScript(context);
            EvaluateComplianceScript(context);
            EvaluatePowerComplianceScript(context);
        }

        /// <summary>
        /// Script text takes precedence over the number for each value. Every key uses index 0,
        /// matching the single-key lookups in Unpack.
        /// </summary>
        public void Pack(IParameterPack package)
        {
            Throw.ForNull(package);

            if (OffsetScript != null)
                package.AddParameter(OffsetKey, 0, OffsetScript);
            else
                package.AddParameter(OffsetKey, 0, Offset.Value);

            if (RatioScript != null)
                package.AddParameter(RatioKey, 0, RatioScript);
            else
                package.AddParameter(RatioKey, 0, Ratio.Value);

            if (ComplianceScript != null)
                package.AddParameter(ComplianceKey, 0, ComplianceScript);
            else
                package.AddParameter(ComplianceKey, 0, Compliance.Value);

            if (PowerComplianceScript != null)
                package.AddParameter(PowerComplianceKey, 0, PowerComplianceScript);
            else
                package.AddParameter(PowerComplianceKey, 0, PowerCompliance.Value);
        }

        /// <summary>
        /// A missing key leaves the current value and script untouched. A present key is first read
        /// as text, and non-null text becomes the script. Otherwise the parameter is read as a
        /// double, seeded with the current value, and assigned through the numeric setter, which
        /// clears the script.
        /// </summary>
        public void Unpack(IParameterPack package)
        {
            Throw.ForNull(package);

            Parameter offsetParameter = package.Parameters[OffsetKey];
            if (offsetParameter != null)
            {
                string text = null;
                offsetParameter.GetValue(ref text);
                if (text != null)
                {
                    OffsetScript = text;
                }
                else
                {
                    double value = Offset.Value;
                    offsetParameter.GetValue(ref value);
                    Offset = new FullScaleQualifiedDouble(value);
                }
            }

            Parameter ratioParameter = package.Parameters[RatioKey];
            if (ratioParameter != null)
            {
                string text = null;
                ratioParameter.GetValue(ref text);
                if (text != null)
                {
                    RatioScript = text;
                }
                else
                {
                    double value = Ratio.Value;
                    ratioParameter.GetValue(ref value);
                    Ratio = new FullScaleQualifiedDouble(value);
                }
            }

            Parameter complianceParameter = package.Parameters[ComplianceKey];
            if (complianceParameter != null)
            {
                string text = null;
                complianceParameter.GetValue(ref text);
                if (text != null)
                {
                    ComplianceScript = text;
                }
                else
                {
                    double value = Compliance.Value;
                    complianceParameter.GetValue(ref value);
                    Compliance = new FullScaleQualifiedDouble(value);
                }
            }

            Parameter powerComplianceParameter = package.Parameters[PowerComplianceKey];
            if (powerComplianceParameter != null)
            {
                string text = null;
                powerComplianceParameter.GetValue(ref text);
                if (text != null)
                {
                    // This goes through the parsing setter, so text that parses as a power
                    // compliance is not kept as a script.
                    PowerComplianceScript = text;
                }
                else
                {
                    double value = PowerCompliance.Value;
                    powerComplianceParameter.GetValue(ref value);
                    try
                    {
                        PowerCompliance = new FullScaleQualifiedDouble(value);
                    }
                    catch (SetupException)
                    {
                        // A number the setter rejects is written to the field directly, skipping
                        // the parsing setter. For example, 5 refused with SetupException is stored
                        // as "5". Evaluate then tries it again through the script context, and
                        // PowerCompliant reports false meanwhile.
                        powerComplianceScript = value.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// With no script this does nothing. Otherwise the base property is assigned directly, so
        /// the script stays stored. If evaluation throws, the assignment never runs, the script
        /// remains, and the exception reaches Evaluate's caller.
        /// </summary>
        private void EvaluateOffsetScript(IScriptContext context)
        {
            if (offsetScript == null)
                return;
            try
            {
                base.Offset = context.EvaluateAsNumeric(offsetScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        private void EvaluateRatioScript(IScriptContext context)
        {
            if (ratioScript == null)
                return;
            try
            {
                // Same pattern as the offset: the evaluated number goes to base.Ratio and the
                // ratio script is kept.
                base.Ratio = context.EvaluateAsNumeric(ratioScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        private void EvaluateComplianceScript(IScriptContext context)
        {
            if (complianceScript == null)
                return;
            try
            {
                // The evaluated number bypasses the Compliance override, so complianceScript is
                // still set afterwards and Pack keeps writing the text.
                base.Compliance = context.EvaluateAsNumeric(complianceScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        private void EvaluatePowerComplianceScript(IScriptContext context)
        {
            if (powerComplianceScript == null)
                return;
            try
            {
                // Assigning base.PowerCompliance directly skips both the override, which would
                // clear the script, and the parse in the PowerComplianceScript setter.
                base.PowerCompliance = context.EvaluateAsNumeric(powerComplianceScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }
    }
}
