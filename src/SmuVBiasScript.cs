/*
 * Holds the base, source and compliance values of a bias setup, each as a number in the base setup
 * or as script text evaluated later. The base value only takes part while the base setup reports
 * Sampling. Otherwise its script is hidden and ignored, and Pack and Unpack skip its key. Evaluate
 * does nothing in common mode, and outside it turns each stored script into a number without
 * clearing the script. Pack and Unpack pair every key with a caller-given index, so each item has
 * its own slot under shared keys.
 */
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    public class SmuVBiasScript : SmuVBiasSetup, ISmuVBiasScript, ISmuVBiasSetup, ISmuBiasSetup, IScript, IPackableItem
    {
        /// <summary>
        /// These keys are combined with the caller's index. Pack and Unpack must use the same keys
        /// for values to round-trip.
        /// </summary>
        private const string BaseKey = "Measurement.Bias.Base";
        private const string SourceKey = "Measurement.Bias.Source";
        private const string ComplianceKey = "Measurement.Bias.Compliance";

        private string baseScript;
        private string sourceScript;
        private string complianceScript;

        public SmuVBiasScript()
        {
            baseScript = null;
            sourceScript = null;
            complianceScript = null;
        }

        /// <summary>
        /// Used by Clone. It copies the three script fields along with the base state.
        /// </summary>
        protected SmuVBiasScript(SmuVBiasScript other)
            : base(other)
        {
            baseScript = other.baseScript;
            sourceScript = other.sourceScript;
            complianceScript = other.complianceScript;
        }

        public override IQualifiedDouble Base
        {
            get { return base.Base; }
            set
            {
                base.Base = value;
                // Assigning a number drops the base script. Evaluate writes base.Base directly, so
                // evaluation keeps the script.
                baseScript = null;
            }
        }

        /// <summary>
        /// While Sampling is false, the getter returns null and the setter discards the value. The
        /// field itself is not cleared, so an earlier script shows again once Sampling is true.
        /// </summary>
        public string BaseScript
        {
            get
            {
                if (!base.Sampling)
                    return null;
                return baseScript;
            }
            set
            {
                if (base.Sampling)
                    baseScript = value;
            }
        }

        public override IQualifiedDouble Source
        {
            get { return base.Source; }
            set
            {
                base.Source = value;
                // Replaces any source script with the number, so Pack writes Source.Value from
                // then on.
                sourceScript = null;
            }
        }

        public string SourceScript
        {
            get { return sourceScript; }
            set { sourceScript = value; }
        }

        public override IQualifiedDouble Compliance
        {
            get { return base.Compliance; }
            set
            {
                base.Compliance = value;
                // Replaces any compliance script. Evaluate bypasses this override through
                // base.Compliance.
                complianceScript = null;
            }
        }

        public string ComplianceScript
        {
            get { return complianceScript; }
            set { complianceScript = value; }
        }

        public override object Clone()
        {
            return new SmuVBiasScript(this);
        }

        /// <summary>
        /// In common mode no script is evaluated, so stored scripts stay unapplied. Otherwise base,
        /// source and compliance are evaluated in that order, and an exception stops the rest with
        /// earlier values already set.
        /// </summary>
        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);
            if (!base.InCommonMode)
            {
                EvaluateBaseScript(context);
                EvaluateSourceScript(context);
                EvaluateComplianceScript(context);
            }
        }

        /// <summary>
        /// The base key is written only while Sampling, so a package made without sampling has no
        /// base entry. Source and compliance are always written, as text when a script is set and
        /// as the number's Value otherwise.
        /// </summary>
        public void Pack(IParameterPack package, int index)
        {
            Throw.ForNull(package);

            if (base.Sampling)
            {
                if (BaseScript != null)
                    package.AddParameter(BaseKey, index, BaseScript);
                else
                    package.AddParameter(BaseKey, index, Base.Value);
            }

            if (SourceScript != null)
                package.AddParameter(SourceKey, index, SourceScript);
            else
                package.AddParameter(SourceKey, index, Source.Value);

            if (ComplianceScript != null)
                package.AddParameter(ComplianceKey, index, ComplianceScript);
            else
                package.AddParameter(ComplianceKey, index, Compliance.Value);
        }

        /// <summary>
        /// Each key is read at the given index, and a missing entry leaves the current state. Text
        /// becomes a script. Otherwise the number is read, seeded with the current value, and
        /// assigned, which clears the script. No setter exception is caught here, so a rejected
        /// value stops the remaining keys from being read.
        /// </summary>
        public void Unpack(IParameterPack package, int index)
        {
            Throw.ForNull(package);

            if (base.Sampling)
            {
                Parameter baseParameter = package.Parameters[BaseKey, index];
                if (baseParameter != null)
                {
                    string text = null;
                    baseParameter.GetValue(ref text);
                    if (text != null)
                    {
                        // This block only runs while Sampling, so the BaseScript setter does not
                        // discard the text here.
                        BaseScript = text;
                    }
                    else
                    {
                        double value = Base.Value;
                        baseParameter.GetValue(ref value);
                        Base = new FullScaleQualifiedDouble(value);
                    }
                }
            }

            Parameter sourceParameter = package.Parameters[SourceKey, index];
            if (sourceParameter != null)
            {
                string text = null;
                sourceParameter.GetValue(ref text);
                if (text != null)
                {
                    SourceScript = text;
                }
                else
                {
                    double value = Source.Value;
                    sourceParameter.GetValue(ref value);
                    Source = new FullScaleQualifiedDouble(value);
                }
            }

            Parameter complianceParameter = package.Parameters[ComplianceKey, index];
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
        }

        private void EvaluateBaseScript(IScriptContext context)
        {
            // Sampling is checked as well as the field, so a script that BaseScript hides is not
            // applied even though the field still holds it.
            if (!base.Sampling || baseScript == null)
                return;
            try
            {
                base.Base = context.EvaluateAsNumeric(baseScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        private void EvaluateSourceScript(IScriptContext context)
        {
            // With no script this returns early. An evaluation error propagates before base.Source
            // is touched and leaves the script set.
            if (sourceScript == null)
                return;
            try
            {
                base.Source = context.EvaluateAsNumeric(sourceScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        private void EvaluateComplianceScript(IScriptContext context)
        {
            // Same pattern as source: the evaluated number bypasses the Compliance override, so
            // the script is kept for later evaluations.
            if (complianceScript == null)
                return;
            try
            {
                base.Compliance = context.EvaluateAsNumeric(complianceScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }
    }
}
