/*
 * Holds the ranging mode and range boundary of a monitor, each as a descriptor in the base setup
 * or as script text resolved to a descriptor later. Setting a descriptor clears its script.
 * Evaluate resolves a script against the base setup's allowed options and assigns through the base
 * properties, so the script is kept. Pack always writes strings, either the script or the
 * descriptor's text. Unpack turns text back into a descriptor when it can and otherwise keeps it
 * as a script.
 */
using System;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Intrinsics;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    public class SmuVMonitorScript : SmuVMonitorSetup, ISmuVMonitorScript, ISmuVMonitorSetup, ISmuMonitorSetup, IScript, IPackableItem
    {
        /// <summary>
        /// These keys are paired with the caller's index. Both values are stored as strings under
        /// them.
        /// </summary>
        private const string RangingModeKey = "Measurement.Monitor.RangingMode";
        private const string RangeBoundaryKey = "Measurement.Monitor.RangeBoundary";

        private string rangingModeScript;
        private string rangeBoundaryScript;

        public SmuVMonitorScript()
        {
            rangingModeScript = null;
            rangeBoundaryScript = null;
        }

        protected SmuVMonitorScript(SmuVMonitorScript other)
            : base(other)
        {
            rangingModeScript = other.rangingModeScript;
            rangeBoundaryScript = other.rangeBoundaryScript;
        }

        public override IDescriptor RangingMode
        {
            get { return base.RangingMode; }
            set
            {
                base.RangingMode = value;
                // Assigning a descriptor drops the mode script. Evaluate assigns base.RangingMode
                // directly to keep it.
                rangingModeScript = null;
            }
        }

        public string RangingModeScript
        {
            get { return rangingModeScript; }
            // Accepts any text. It is only resolved against the allowed modes when Evaluate runs.
            set { rangingModeScript = value; }
        }

        public override IDescriptor RangeBoundary
        {
            get { return base.RangeBoundary; }
            set
            {
                base.RangeBoundary = value;
                rangeBoundaryScript = null;
            }
        }

        public string RangeBoundaryScript
        {
            get { return rangeBoundaryScript; }
            set { rangeBoundaryScript = value; }
        }

        public override object Clone()
        {
            return new SmuVMonitorScript(this);
        }

        /// <summary>
        /// Ranging mode is evaluated first because the boundary is only evaluated when the
        /// resulting mode is not Auto. With Auto, a boundary script stays stored but unapplied.
        /// </summary>
        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);
            EvaluateRangingModeScript(context);
            if (base.RangingMode != SmuRanging.Mode.Auto)
                EvaluateRangeBoundaryScript(context);
        }

        /// <summary>
        /// Both values are written as strings, with the script taking precedence over the
        /// descriptor's ToString text.
        /// </summary>
        public void Pack(IParameterPack package, int index)
        {
            Throw.ForNull(package);
            package.AddParameter(RangingModeKey, index, rangingModeScript == null ? RangingMode.ToString() : rangingModeScript);
            package.AddParameter(RangeBoundaryKey, index, rangeBoundaryScript == null ? RangeBoundary.ToString() : rangeBoundaryScript);
        }

        [Obsolete("Use Unpack(:IPackage, :int, :IParameterTranslatorSet) instead")]
        public void Unpack(IParameterPack package, int index)
        {
            // Uses a DefaultParameterTranslatorSet to translate the boundary text.
            Unpack(package, index, new DefaultParameterTranslatorSet());
        }

        /// <summary>
        /// Mode text is looked up in SmuRanging.Mode, and boundary text goes through
        /// translators.SmuMonitorSetup. When the lookup returns null or the setter throws
        /// SetupException, the text is written to the script field directly. That defers the value
        /// to Evaluate instead of failing the unpack.
        /// </summary>
        public void Unpack(IParameterPack package, int index, Instrumentation.Models.Spa.Primitives.IParameterTranslatorSet translators)
        {
            Throw.ForNull(package);

            Parameter rangingModeParameter = package.Parameters[RangingModeKey, index];
            if (rangingModeParameter != null)
            {
                string text = null;
                rangingModeParameter.GetValue(ref text);
                IDescriptor mode = SmuRanging.Mode.FindInSet(text);
                if (mode != null)
                {
                    try
                    {
                        RangingMode = mode;
                    }
                    catch (SetupException)
                    {
                        rangingModeScript = text;
                    }
                }
                else
                {
                    rangingModeScript = text;
                }
            }

            Parameter rangeBoundaryParameter = package.Parameters[RangeBoundaryKey, index];
            if (rangeBoundaryParameter != null)
            {
                string text = null;
                rangeBoundaryParameter.GetValue(ref text);
                IDescriptor boundary = translators.SmuMonitorSetup.TranslateVmRange(text);
                if (boundary != null)
                {
                    try
                    {
                        RangeBoundary = boundary;
                    }
                    catch (SetupException)
                    {
                        rangeBoundaryScript = text;
                    }
                }
                else
                {
                    rangeBoundaryScript = text;
                }
            }
        }

        private void EvaluateRangingModeScript(IScriptContext context)
        {
            if (rangingModeScript == null)
                return;
            try
            {
                // The script must evaluate to a string, which is matched against
                // base.RangingModes. A NonStringScriptException passes to the caller unchanged.
                base.RangingMode = DescriptorResolver.Resolve(context.EvaluateAsString(rangingModeScript), base.RangingModes);
            }
            catch (NonStringScriptException)
            {
                throw;
            }
            catch (UnresolvedDescriptorException ex)
            {
                // An unmatched string is reported with base.SmuDscr text, the unmatched value and
                // the list of allowed modes.
                throw new SmuVmRangingModeOutOfOptionsException(base.SmuDscr.ToString(), ex.Value, base.RangingModes);
            }
        }

        private void EvaluateRangeBoundaryScript(IScriptContext context)
        {
            if (rangeBoundaryScript == null)
                return;
            try
            {
                // Same resolution against base.RangeBoundaries. An unmatched boundary is reported
                // with the same exception type, carrying the boundary list instead of the mode
                // list.
                base.RangeBoundary = DescriptorResolver.Resolve(context.EvaluateAsString(rangeBoundaryScript), base.RangeBoundaries);
            }
            catch (NonStringScriptException)
            {
                throw;
            }
            catch (UnresolvedDescriptorException ex)
            {
                throw new SmuVmRangingModeOutOfOptionsException(base.SmuDscr.ToString(), ex.Value, base.RangeBoundaries);
            }
        }
    }
}
