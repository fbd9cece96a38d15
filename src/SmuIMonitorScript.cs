/*
 * Extends the SMU current monitor setup so that the ranging mode, range boundary, range rating and
 * rating coefficient can each be fixed values or scripts resolved later. The first three resolve
 * to descriptors from their allowed sets, and the coefficient resolves to a number. Each public
 * setter override clears its script, while Evaluate assigns through the base properties to keep
 * the scripts. Evaluate runs in dependency order: it resolves the mode before deciding whether a
 * boundary applies, and the rating before deciding whether a coefficient applies. Unpack turns
 * package text into descriptors where it can, and stores the text as a script when it is unknown
 * or the setup rejects it.
 */
using System;
using Agilent.B1500.Instrumentation.Models.Spa.Intrinsics;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Functions.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Transport;
using Agilent.B1500.DataModels;
 
namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    public class SmuIMonitorScript : SmuIMonitorSetup,
                                     ISmuIMonitorScript
    {
        /// <summary>
        /// Each script field holds text for the matching setup value. Null means the base value is
        /// used directly.
        /// </summary>
        private string rangingModeScript;
        private string rangeBoundaryScript;
        private string rangeRatingScript;
        private string rangeRatingCoeffScript;

        /// <summary>
        /// Starts with every value taken from the base setup, since no script is set.
        /// </summary>
        public SmuIMonitorScript()
        {
            rangingModeScript = null;
            rangeBoundaryScript = null;
            rangeRatingScript = null;
            rangeRatingCoeffScript = null;
        }

        protected SmuIMonitorScript(SmuIMonitorScript x)
            : base(x)
        {
            rangingModeScript = x.rangingModeScript;
            rangeBoundaryScript = x.rangeBoundaryScript;
            rangeRatingScript = x.rangeRatingScript;
            rangeRatingCoeffScript = x.rangeRatingCoeffScript;
        }

        public override IDescriptor RangingMode
        {
            get
            {
                return base.RangingMode;
            }
            set
            {
                base.RangingMode = value;
                // Assigning a descriptor discards the mode script. The evaluation code writes
                // base.RangingMode so that it does not trigger this reset.
                rangingModeScript = null;
            }
        }

        public string RangingModeScript
        {
            get
            {
                return rangingModeScript;
            }
            set
            {
                rangingModeScript = value;
            }
        }

        public override IDescriptor RangeBoundary
        {
            get
            {
                return base.RangeBoundary;
            }
            set
            {
                base.RangeBoundary = value;
                rangeBoundaryScript = null;
            }
        }

        public string RangeBoundaryScript
        {
            get
            {
                return rangeBoundaryScript;
            }
            set
            {
                rangeBoundaryScript = value;
            }
        }

        public override IDescriptor RangeRating
        {
            get
            {
                return base.RangeRating;
            }
            set
            {
                base.RangeRating = value;
                rangeRatingScript = null;
            }
        }

        public string RangeRatingScript
        {
            get
            {
                return rangeRatingScript;
            }
            set
            {
                rangeRatingScript = value;
            }
        }

        public override IQualifiedDouble RangeRatingCoeff
        {
            get
            {
                return base.RangeRatingCoeff;
            }
            set
            {
                base.RangeRatingCoeff = value;
                rangeRatingCoeffScript = null;
            }
        }

        public string RangeRatingCoeffScript
        {
            get
            {
                return rangeRatingCoeffScript;
            }
            set
            {
                rangeRatingCoeffScript = value;
            }
        }

        public override object Clone()
        {
            return new SmuIMonitorScript(this);
        }

        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);
            // The mode is resolved first because the next test reads RangingMode, which must
            // already reflect the script's result.
            EvaluateRangingModeScript(context);

            // In auto ranging the boundary script is not evaluated, so it may stay unresolved or
            // even unresolvable without raising an error.
            if(RangingMode != SmuRanging.Mode.Auto)
            {
                EvaluateRangeBoundaryScript(context);
            }

            EvaluateRangeRatingScript(context);

            // Likewise, the coefficient script runs only when the rating resolved just above is
            // not Net. For example, a rating script that yields Net leaves the coefficient script
            // unevaluated.
            if(RangeRating != SmuRanging.IRating.Net)
            {
                EvaluateRangeRatingCoeffScript(context);
            }
        }

        public void Pack(IParameterPack package,
                         int index)
        {
            // All four entries are always written, including the boundary in auto ranging and the
            // coefficient under Net rating. Each is written as its script text when set, otherwise
            // from the current value. The coefficient's fallback is the integer
            // RangeRatingCoeffValue rather than text.
            Throw.ForNull(package);
            package.AddParameter("Measurement.Monitor.RangingMode",
            index, 
            rangingModeScript == null? RangingMode.ToString(): rangingModeScript)
            ;
            package.AddParameter("Measurement.Monitor.RangeBoundary",
            index, 
            rangeBoundaryScript == null? RangeBoundary.ToString(): rangeBoundaryScript)
            ;
            package.AddParameter("Measurement.Monitor.RangeRating",
            index, 
            rangeRatingScript == null? RangeRating.ToString(): rangeRatingScript)
            ;

            if(rangeRatingCoeffScript != null)
            {
                package.AddParameter("Measurement.Monitor.RangeRatingCoeff",
                index,
                RangeRatingCoeffScript)
                ;
            }
            else
            {
                package.AddParameter("Measurement.Monitor.RangeRatingCoeff",
                index,
                RangeRatingCoeffValue)
                ;
            }
        }

        [Obsolete("Use Unpack(:IPackage, :int, :IParameterTranslatorSet) instead")]
        public void Unpack(IParameterPack package,
                           int index)
        {
            // Unpacks with a new DefaultParameterTranslatorSet, so the result matches passing that
            // set to the three-argument overload.
            Unpack(package,
            index,
            new DefaultParameterTranslatorSet())
            ;
        }

        public void Unpack(IParameterPack package,
                           int index,
                           IParameterTranslatorSet translators)
        {
            // The translators argument is used without a null check, so it must be non-null
            // whenever the package holds a boundary entry at this index.
            Throw.ForNull(package);
            Parameter par;
            par = package.Parameters["Measurement.Monitor.RangingMode", index];

            if(par != null)
            {
                string mode = null;
                par.GetValue(ref mode);
                // An unknown mode name is stored as the script. A known mode that the setup
                // rejects with a SetupException is also kept as script text. In both cases
                // unpacking does not fail, and the text is resolved again by Evaluate.
                IDescriptor value = SmuRanging.Mode.FindInSet(mode);

                if(value != null)
                {
                    try
                    {
                        RangingMode = value;
                    }
                    catch(SetupException)
                    {
                        rangingModeScript = mode;
                    }
                }
                else
                {
                    rangingModeScript = mode;
                }
            }

            par = package.Parameters["Measurement.Monitor.RangeBoundary", index];

            if(par != null)
            {
                string range = null;
                par.GetValue(ref range);
                // Boundary text goes through the translator set rather than a fixed lookup. A null
                // translation or a rejected range leaves the text as the boundary script.
                IDescriptor value = translators.SmuMonitorSetup.TranslateImRange(range);

                if(value != null)
                {
                    try
                    {
                        RangeBoundary = value;
                    }
                    catch(SetupException)
                    {
                        rangeBoundaryScript = range;
                    }
                }
                else
                {
                    rangeBoundaryScript = range;
                }
            }

            par = package.Parameters["Measurement.Monitor.RangeRating", index];

            if(par != null)
            {
                string rating = null;
                par.GetValue(ref rating);
                // The rating follows the same fallback rules as the mode, using the current rating
                // set.
                IDescriptor value = SmuRanging.IRating.FindInSet(rating);

                if(value != null)
                {
                    try
                    {
                        RangeRating = value;
                    }
                    catch(SetupException)
                    {
                        rangeRatingScript = rating;
                    }
                }
                else
                {
                    rangeRatingScript = rating;
                }
            }

            par = package.Parameters["Measurement.Monitor.RangeRatingCoeff", index];

            if(par != null)
            {
                string script = null;
                par.GetValue(ref script);

                // A string value is a coefficient script. Otherwise the entry is read as an
                // integer, seeded with the current coefficient so that it is kept if the read
                // leaves it unchanged.
                if(script != null)
                {
                    rangeRatingCoeffScript = script;
                }
                else
                {
                    int rangeRatingCoeff = RangeRatingCoeffValue;
                    par.GetValue(ref rangeRatingCoeff);

                    try
                    {
                        RangeRatingCoeffValue = rangeRatingCoeff;
                        // Cleared explicitly so that a numeric coefficient from the package always
                        // replaces an earlier script.
                        rangeRatingCoeffScript = null;
                    }
                    catch(SetupException)
                    {
                        // A rejected coefficient is kept as its decimal text, to be evaluated as a
                        // number later. For example, 7 becomes the script "7".
                        rangeRatingCoeffScript = rangeRatingCoeff.ToString();
                    }
                }
            }
        }

        private void EvaluateRangingModeScript(IScriptContext context)
        {
            if(rangingModeScript == null)
            {
                return;
            }

            try
            {
                // The string result must name one of RangingModes. Writing base.RangingMode keeps
                // the script for later evaluations.
                base.RangingMode = DescriptorResolver.Resolve(
                context.EvaluateAsString(rangingModeScript),
                RangingModes)
                ;
            }
            catch (NonStringScriptException)
            {
                throw;
            }
            catch (UnresolvedDescriptorException e)
            {
                // Failures are reported with the SMU descriptor's text, the unmatched value and
                // the allowed modes. Scripts that do not yield a string propagate their exception
                // unchanged.
                throw new SmuImRangingModeOutOfOptionsException(SmuDscr.ToString(),
                e.Value,
                RangingModes)
                ;
            }
        }

        private void EvaluateRangeBoundaryScript(IScriptContext context)
        {
            if(rangeBoundaryScript == null)
            {
                return;
            }

            try
            {
                // The result must name one of RangeBoundaries. It is written through the base
                // property so the boundary script stays set.
                base.RangeBoundary = DescriptorResolver.Resolve(
                context.EvaluateAsString(rangeBoundaryScript),
                RangeBoundaries)
                ;
            }
            catch (NonStringScriptException)
            {
                throw;
            }
            catch (UnresolvedDescriptorException e)
            {
                // Uses the ranging-mode exception type, passing the allowed boundaries as the
                // options.
                throw new SmuImRangingModeOutOfOptionsException(SmuDscr.ToString(),
                e.Value,
                RangeBoundaries)
                ;
            }
        }

        private void EvaluateRangeRatingScript(IScriptContext context)
        {
            if(rangeRatingScript == null)
            {
                return;
            }

            try
            {
                // Resolved against RangeRatings. Evaluate reads the new rating immediately
                // afterwards to decide whether the coefficient script runs.
                base.RangeRating = DescriptorResolver.Resolve(
                context.EvaluateAsString(rangeRatingScript),
                RangeRatings)
                ;
            }
            catch (NonStringScriptException)
            {
                throw;
            }
            catch (UnresolvedDescriptorException e)
            {
                throw new SmuImRangeRatingOutOfOptionsException(SmuDscr.ToString(),
                e.Value,
                RangeRatings)
                ;
            }
        }

        private void EvaluateRangeRatingCoeffScript(IScriptContext context)
        {
            if(rangeRatingCoeffScript == null)
            {
                return;
            }

            try
            {
                // The numeric result is written through the base property so the coefficient
                // script stays set. Non-numeric scripts propagate their exception.
                base.RangeRatingCoeff = context.EvaluateAsNumeric(rangeRatingCoeffScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }
    }
}
