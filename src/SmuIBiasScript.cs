/*
 * Extends the SMU current bias setup so that the base, source and compliance values can each be a
 * fixed number or a script evaluated to a number later. Each numeric property override clears its
 * script when assigned. Evaluate writes its results through the base properties, so scripts
 * survive repeated evaluation. The base value only takes part while Sampling is true: otherwise
 * its script is hidden, assignments to it are ignored, Evaluate skips it, and Pack and Unpack omit
 * it. Pack and Unpack take a caller-supplied index, so entries for different indices can share one
 * parameter package.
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
    public class SmuIBiasScript : SmuIBiasSetup,
                                  ISmuIBiasScript
    {
        /// <summary>
        /// Script for the base value, meaningful only while Sampling is true. Null means the
        /// numeric Base is used.
        /// </summary>
        private string baseScript;
        private string sourceScript;
        private string complianceScript;

        public SmuIBiasScript()
        {
            // Starts with all three values numeric, since no script is set.
            baseScript = null;
            sourceScript = null;
            complianceScript = null;
        }

        protected SmuIBiasScript(SmuIBiasScript x)
            : base(x)
        {
            baseScript = x.baseScript;
            sourceScript = x.sourceScript;
            complianceScript = x.complianceScript;
        }

        public override IQualifiedDouble Base
        {
            get
            {
                return base.Base;
            }
            set
            {
                // Assigning a number drops the base script. The evaluation code writes base.Base
                // instead, so it does not clear the script.
                base.Base = value;
                baseScript = null;
            }
        }

        public string BaseScript
        {
            get
            {
                // Outside sampling the script is reported as absent even if the field still holds
                // text from earlier. That text reappears if Sampling becomes true again.
                if(!Sampling)
                {
                    return null;
                }

                return baseScript;
            }
            set
            {
                // Assignments made while Sampling is false are silently dropped, so Sampling must
                // be set before a base script is restored.
                if(Sampling)
                {
                    baseScript = value;
                }
            }
        }

        public override IQualifiedDouble Source
        {
            get
            {
                return base.Source;
            }
            set
            {
                base.Source = value;
                sourceScript = null;
            }
        }

        public string SourceScript
        {
            get
            {
                return sourceScript;
            }
            set
            {
                sourceScript = value;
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
                complianceScript = null;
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

        public override object Clone()
        {
            return new SmuIBiasScript(this);
        }

        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);
            // The scripts run in a fixed order. If one throws, the later ones are not evaluated,
            // and values already assigned by the earlier ones remain.
            EvaluateBaseScript(context);
            EvaluateSourceScript(context);
            EvaluateComplianceScript(context);
        }

        public void Pack(IParameterPack package,
                         int index)
        {
            Throw.ForNull(package);

            // Base is written only in sampling mode, so a package from a non-sampling setup has no
            // base entry at this index.
            if(Sampling)
            {
                if(BaseScript != null)
                {
                    package.AddParameter("Measurement.Bias.Base",
                    index,
                    BaseScript)
                    ;
                }
                else
                {
                    package.AddParameter("Measurement.Bias.Base",
                    index,
                    Base.Value)
                    ;
                }
            }

            // Source and compliance are always written: the script text when set, otherwise the
            // current numeric value.
            if(SourceScript != null)
            {
                package.AddParameter("Measurement.Bias.Source",
                index,
                SourceScript)
                ;
            }
            else
            {
                package.AddParameter("Measurement.Bias.Source",
                index,
                Source.Value)
                ;
            }

            if(ComplianceScript != null)
            {
                package.AddParameter("Measurement.Bias.Compliance",
                index,
                ComplianceScript)
                ;
            }
            else
            {
                package.AddParameter("Measurement.Bias.Compliance",
                index,
                Compliance.Value)
                ;
            }
        }

        public void Unpack(IParameterPack package,
                           int index)
        {
            Throw.ForNull(package);
            Parameter par;

            if(Sampling)
            {
                par = package.Parameters["Measurement.Bias.Base", index];

                if(par != null)
                {
                    string script = null;
                    // Each entry is first read as text. When no string comes back, script stays
                    // null and the entry is read as a double instead.
                    par.GetValue(ref script);

                    if(script != null)
                    {
                        BaseScript = script;
                    }
                    else
                    {
                        // The current value seeds the variable, so it is kept if the read leaves
                        // it unchanged. The result replaces Base, and through the override this
                        // also clears the base script.
                        double value = Base.Value;
                        par.GetValue(ref value);
                        Base = new FullScaleQualifiedDouble(value);
                    }
                }
            }

            // Source and compliance are unpacked with the same text-then-number rule, regardless
            // of Sampling.
            par = package.Parameters["Measurement.Bias.Source", index];

            if(par != null)
            {
                string script = null;
                par.GetValue(ref script);

                if(script != null)
                {
                    SourceScript = script;
                }
                else
                {
                    double value = Source.Value;
                    par.GetValue(ref value);
                    Source = new FullScaleQualifiedDouble(value);
                }
            }

            par = package.Parameters["Measurement.Bias.Compliance", index];

            if(par != null)
            {
                string script = null;
                par.GetValue(ref script);

                if(script != null)
                {
                    ComplianceScript = script;
                }
                else
                {
                    double value = Compliance.Value;
                    par.GetValue(ref value);
                    Compliance = new FullScaleQualifiedDouble(value);
                }
            }
        }

        private void EvaluateBaseScript(IScriptContext context)
        {
            // Skipped outside sampling, matching the getter and Pack, so a leftover base script
            // never changes Base then.
            if(!Sampling)
            {
                return;
            }

            if(baseScript == null)
            {
                return;
            }

            try
            {
                // Writes the base property directly so the script stays set. A script that does
                // not yield a number propagates its exception unchanged.
                base.Base = context.EvaluateAsNumeric(baseScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        private void EvaluateSourceScript(IScriptContext context)
        {
            // Source and compliance follow the base pattern without the sampling condition.
            if(sourceScript == null)
            {
                return;
            }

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
            if(complianceScript == null)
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
    }
}
