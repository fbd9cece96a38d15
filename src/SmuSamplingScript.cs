/*
 * Keeps, beside each SMU sampling setting held in the SmuSamplingSetup base, an optional script
 * text, so a setting can be either a literal or an expression resolved later. Assigning a typed
 * value through an overriding property clears that setting's script, while assigning a script only
 * stores text, so a non-null script marks the typed value as pending. Evaluate runs each pending
 * script through an IScriptContext and writes the result straight to the base property, leaving
 * the script in place. Pack and Unpack move all eight settings to and from an IParameterPack under
 * fixed keys, choosing script text or typed value per setting.
 */
using System.Diagnostics.CodeAnalysis;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Intrinsics;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Nls;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    public class SmuSamplingScript : SmuSamplingSetup, ISmuSamplingScript
    {
        /// <summary>
        /// Built on a NullSetupContext; every script field starts null, so each setting begins as
        /// its typed base default with nothing pending.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public SmuSamplingScript()
            : base(new NullSetupContext())
        {
            scaleScript = null;
            intervalScript = null;
            countScript = null;
            holdTimeScript = null;
            baseHoldTimeScript = null;
            steppingScript = null;
            postOutputScript = null;
            biasRetentionScript = null;
        }

        /// <summary>
        /// Copies the base state through base(x) and shares the eight script strings; strings are
        /// immutable, so later assignments on the copy leave x unchanged.
        /// </summary>
        protected SmuSamplingScript(SmuSamplingScript x)
            : base(x)
        {
            scaleScript = x.scaleScript;
            intervalScript = x.intervalScript;
            countScript = x.countScript;
            holdTimeScript = x.holdTimeScript;
            baseHoldTimeScript = x.baseHoldTimeScript;
            steppingScript = x.steppingScript;
            postOutputScript = x.postOutputScript;
            biasRetentionScript = x.biasRetentionScript;
        }

        public override IDescriptor Scale
        {
            get
            {
                return base.Scale;
            }
            set
            {
                base.Scale = value;
                // Assigning a typed scale discards any scale script, so Pack, Duration and
                // Evaluate then work from the typed value alone.
                scaleScript = null;
            }
        }

        public string ScaleScript
        {
            get
            {
                return scaleScript;
            }
            // Stores text only; the typed Scale keeps its old value until Evaluate resolves the
            // script.
            set
            {
                scaleScript = value;
            }
        }

        /// <summary>
        /// Same pairing as Scale: the typed setter clears intervalScript, and IntervalScript only
        /// stores text.
        /// </summary>
        public override IQualifiedDouble Interval
        {
            get
            {
                return base.Interval;
            }
            set
            {
                base.Interval = value;
                intervalScript = null;
            }
        }

        public string IntervalScript
        {
            get
            {
                return intervalScript;
            }
            set
            {
                intervalScript = value;
            }
        }

        /// <summary>
        /// Same pairing as Scale: the typed setter clears countScript, and CountScript only stores
        /// text.
        /// </summary>
        public override IQualifiedDouble Count
        {
            get
            {
                return base.Count;
            }
            set
            {
                base.Count = value;
                countScript = null;
            }
        }

        public string CountScript
        {
            get
            {
                return countScript;
            }
            set
            {
                countScript = value;
            }
        }

        /// <summary>
        /// Read-only here: while a scale, interval or count script is pending it returns NaN with
        /// an InvalidValidityQualifier instead of base.Duration. Pending hold time, stepping,
        /// post-output or retention scripts do not affect it. Because Evaluate writes the base
        /// properties and leaves the scripts set, the NaN persists after Evaluate until a typed
        /// value clears each of the three scripts.
        /// </summary>
        public override IQualifiedDouble Duration
        {
            get
            {
                 if ((scaleScript != null) || (intervalScript != null) || (countScript != null))
                 {
                    return new FullScaleQualifiedDouble(double.NaN, new InvalidValidityQualifier());
                 }
                 return base.Duration;
            }
        }

        /// <summary>
        /// Same pairing as Scale: the typed setter clears holdTimeScript, and HoldTimeScript only
        /// stores text.
        /// </summary>
        public override IQualifiedDouble HoldTime
        {
            get
            {
                return base.HoldTime;
            }
            set
            {
                base.HoldTime = value;
                holdTimeScript = null;
            }
        }

        public string HoldTimeScript
        {
            get
            {
                return holdTimeScript;
            }
            set
            {
                holdTimeScript = value;
            }
        }

        /// <summary>
        /// Same pairing as Scale: the typed setter clears baseHoldTimeScript, and
        /// BaseHoldTimeScript only stores text.
        /// </summary>
        public override IQualifiedDouble BaseHoldTime
        {
            get
            {
                return base.BaseHoldTime;
            }
            set
            {
                base.BaseHoldTime = value;
                baseHoldTimeScript = null;
            }
        }

        public string BaseHoldTimeScript
        {
            get
            {
                return baseHoldTimeScript;
            }
            set
            {
                baseHoldTimeScript = value;
            }
        }

        public override IDescriptor Stepping
        {
            get
            {
                return base.Stepping;
            }
            set
            {
                base.Stepping = value;
                steppingScript = null;
            }
        }

        public string SteppingScript
        {
            get
            {
                return steppingScript;
            }
            set
            {
                steppingScript = value;
                // Storing a stepping script also forces the base stepping to Simultaneous. It
                // writes base.Stepping rather than Stepping because the override setter would null
                // the steppingScript just stored.
                base.Stepping = SamplingStepMode.Simultaneous;
            }
        }

        /// <summary>
        /// Same pairing as Scale for the post-output descriptor and its script.
        /// </summary>
        public override IDescriptor PostOutput
        {
            get
            {
                return base.PostOutput;
            }
            set
            {
                base.PostOutput = value;
                postOutputScript = null;
            }
        }

        public string PostOutputScript
        {
            get
            {
                return postOutputScript;
            }
            set
            {
                postOutputScript = value;
            }
        }

        /// <summary>
        /// Same pairing as Scale for the bias-retention descriptor and its script.
        /// </summary>
        public override IDescriptor BiasRetention
        {
            get
            {
                return base.BiasRetention;
            }
            set
            {
                base.BiasRetention = value;
                biasRetentionScript = null;
            }
        }

        public string BiasRetentionScript
        {
            get
            {
                return biasRetentionScript;
            }
            set
            {
                biasRetentionScript = value;
            }
        }

        /// <summary>
        /// The copy carries pending scripts with it, so it needs its own Evaluate before its typed
        /// values reflect them.
        /// </summary>
        public override object Clone()
        {
            return new SmuSamplingScript(this);
        }

        /// <summary>
        /// Applies pending scripts in a fixed order, scale first and bias retention last; each
        /// helper returns at once when its script is null. An exception from any script stops the
        /// run, leaving earlier settings already applied and later ones untouched. The scripts stay
        /// set, so a second call evaluates them again against the given context.
        /// </summary>
        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);

            EvaluateScaleScript(context);
            EvaluateIntervalScript(context);
            EvaluateCountScript(context);
            EvaluateHoldTimeScript(context);
            EvaluateBaseHoldTimeScript(context);
            EvaluateSteppingScript(context);
            EvaluatePostOutputScript(context);
            EvaluateBiasRetentionScript(context);
        }

        /// <summary>
        /// Writes all eight settings, one parameter each. A setting with a script is packed as its
        /// text; otherwise descriptors go as their ToString text and numeric settings as the double
        /// Value. Unpack reverses this by turning text that names a descriptor back into a typed
        /// value.
        /// </summary>
        public void Pack(IParameterPack package)
        {
            Throw.ForNull(package);

            if (scaleScript != null)
            {
                package.AddParameter("Measurement.Sampling.Scale", scaleScript);
            }
            else
            {
                package.AddParameter("Measurement.Sampling.Scale", Scale.ToString());
            }

            if (IntervalScript != null)
            {
                package.AddParameter("Measurement.Sampling.Interval", IntervalScript);
            }
            else
            {
                package.AddParameter("Measurement.Sampling.Interval", Interval.Value);
            }

            if (CountScript != null)
            {
                package.AddParameter("Measurement.Sampling.Count", CountScript);
            }
            else
            {
                package.AddParameter("Measurement.Sampling.Count", Count.Value);
            }

            if (HoldTimeScript != null)
            {
                package.AddParameter("Measurement.Sampling.HoldTime", HoldTimeScript);
            }
            else
            {
                package.AddParameter("Measurement.Sampling.HoldTime", HoldTime.Value);
            }

            if (BaseHoldTimeScript != null)
            {
                package.AddParameter("Measurement.Sampling.BaseHoldTime", BaseHoldTimeScript);
            }
            else
            {
                package.AddParameter("Measurement.Sampling.BaseHoldTime", BaseHoldTime.Value);
            }

            if (SteppingScript != null)
            {
                package.AddParameter("Measurement.Sampling.OutputSequence", SteppingScript);
            }
            else
            {
                package.AddParameter("Measurement.Sampling.OutputSequence", Stepping.ToString());
            }

            if (PostOutputScript != null)
            {
                package.AddParameter("Measurement.PostOutput.Value", PostOutputScript);
            }
            else
            {
                package.AddParameter("Measurement.PostOutput.Value", PostOutput.ToString());
            }

            if (BiasRetentionScript != null)
            {
                package.AddParameter("Measurement.PostOutput.Retention", BiasRetentionScript);
            }
            else
            {
                package.AddParameter("Measurement.PostOutput.Retention", BiasRetention.ToString());
            }
        }

        /// <summary>
        /// Reads each key on its own; a key absent from the package leaves that setting as it was.
        /// Descriptor settings look their text up in the matching set, while numeric settings treat
        /// any text as a script and otherwise read a double.
        /// </summary>
        public void Unpack(IParameterPack package)
        {
            Throw.ForNull(package);

            Parameter scaleParameter = package.Parameters["Measurement.Sampling.Scale"];
            if (scaleParameter != null)
            {
                string scaleText = null;
                scaleParameter.GetValue(ref scaleText);
                // If the text names a member of the SmuSamplingMode set, the typed Scale is
                // assigned and clears the script; otherwise the text becomes ScaleScript, and an
                // unknown name only fails at Evaluate with SmuSamplingModeOutOfOptionsException.
                IDescriptor scale = SmuSamplingMode.FindInSet(scaleText);
                if (scale != null)
                {
                    Scale = scale;
                }
                else
                {
                    ScaleScript = scaleText;
                }
            }

            Parameter intervalParameter = package.Parameters["Measurement.Sampling.Interval"];
            if (intervalParameter != null)
            {
                string intervalText = null;
                intervalParameter.GetValue(ref intervalText);
                if (intervalText != null)
                {
                    // Text is stored straight into the field; the typed Interval keeps its
                    // previous value until Evaluate.
                    intervalScript = intervalText;
                }
                else
                {
                    // Seeded with the current interval, so that value stays if GetValue does not
                    // overwrite it.
                    double intervalValue = Interval.Value;
                    intervalParameter.GetValue(ref intervalValue);
                    try
                    {
                        Interval = new FullScaleQualifiedDouble(intervalValue);
                    }
                    catch (SetupException)
                    {
                        intervalScript = intervalValue.ToString();
                    }
                }
            }

            Parameter countParameter = package.Parameters["Measurement.Sampling.Count"];
            if (countParameter != null)
            {
                string countText = null;
                countParameter.GetValue(ref countText);
                if (countText != null)
                {
                    // Same handling as the interval: text becomes the count script, numbers go
                    // through the typed setter.
                    countScript = countText;
                }
                else
                {
                    double countValue = Count.Value;
                    countParameter.GetValue(ref countValue);
                    try
                    {
                        Count = new FullScaleQualifiedDouble(countValue);
                    }
                    catch (SetupException)
                    {
                        countScript = countValue.ToString();
                    }
                }
            }

            Parameter holdParameter = package.Parameters["Measurement.Sampling.HoldTime"];
            if (holdParameter != null)
            {
                string holdText = null;
                holdParameter.GetValue(ref holdText);
                if (holdText != null)
                {
                    // Same handling as the interval for the hold time.
                    holdTimeScript = holdText;
                }
                else
                {
                    double holdValue = HoldTime.Value;
                    holdParameter.GetValue(ref holdValue);
                    try
                    {
                        HoldTime = new FullScaleQualifiedDouble(holdValue);
                    }
                    catch (SetupException)
                    {
                        holdTimeScript = holdValue.ToString();
                    }
                }
            }

            Parameter baseParameter = package.Parameters["Measurement.Sampling.BaseHoldTime"];
            if (baseParameter != null)
            {
                string baseText = null;
                baseParameter.GetValue(ref baseText);
                if (baseText != null)
                {
                    // Same handling as the interval for the base hold time.
                    baseHoldTimeScript = baseText;
                }
                else
                {
                    double baseValue = BaseHoldTime.Value;
                    baseParameter.GetValue(ref baseValue);
                    try
                    {
                        BaseHoldTime = new FullScaleQualifiedDouble(baseValue);
                    }
                    catch (SetupException)
                    {
                        baseHoldTimeScript = baseValue.ToString();
                    }
                }
            }

            Parameter steppingParameter = package.Parameters["Measurement.Sampling.OutputSequence"];
            if (steppingParameter != null)
            {
                string steppingText = null;
                steppingParameter.GetValue(ref steppingText);
                IDescriptor stepping = SamplingStepMode.FindInSet(steppingText);
                if (stepping != null)
                {
                    Stepping = stepping;
                }
                else
                {
                    // Unmatched text goes through the SteppingScript setter, which also forces the
                    // base stepping to Simultaneous until Evaluate resolves the script.
                    SteppingScript = steppingText;
                }
            }

            Parameter postParameter = package.Parameters["Measurement.PostOutput.Value"];
            if (postParameter != null)
            {
                string postText = null;
                postParameter.GetValue(ref postText);
                // Text naming a PostSamplingOutput member becomes the typed value; any other text
                // is kept as the post-output script.
                IDescriptor post = PostSamplingOutput.FindInSet(postText);
                if (post != null)
                {
                    PostOutput = post;
                }
                else
                {
                    PostOutputScript = postText;
                }
            }

            Parameter retentionParameter = package.Parameters["Measurement.PostOutput.Retention"];
            if (retentionParameter != null)
            {
                string retentionText = null;
                retentionParameter.GetValue(ref retentionText);
                // Text naming a Switch member becomes the typed retention; any other text is kept
                // as the retention script.
                Switch retention = Switch.FindInSet(retentionText);
                if (retention != null)
                {
                    BiasRetention = retention;
                }
                else
                {
                    BiasRetentionScript = retentionText;
                }
            }
        }

        /// <summary>
        /// Evaluates the script as a string and resolves it against SmuSamplingMode.Set, writing
        /// base.Scale so scaleScript is not cleared. A string that names no member turns
        /// UnresolvedDescriptorException into SmuSamplingModeOutOfOptionsException carrying the
        /// value and the allowed set; NonStringScriptException reaches the caller unchanged.
        /// </summary>
        private void EvaluateScaleScript(IScriptContext context)
        {
            if (scaleScript == null)
            {
                return;
            }

            try
            {
                base.Scale = DescriptorResolver.Resolve(context.EvaluateAsString(scaleScript), SmuSamplingMode.Set);
            }
            catch (NonStringScriptException)
            {
                throw;
            }
            catch (UnresolvedDescriptorException x)
            {
                throw new SmuSamplingModeOutOfOptionsException(x.Value, SmuSamplingMode.Set);
            }
        }

        /// <summary>
        /// Evaluates the script as a number and assigns it through base.Interval, bypassing the
        /// override so the script stays; NonNumericScriptException reaches the caller of Evaluate.
        /// </summary>
        private void EvaluateIntervalScript(IScriptContext context)
        {
            if (intervalScript == null)
            {
                return;
            }

            try
            {
                base.Interval = context.EvaluateAsNumeric(intervalScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        /// <summary>
        /// Numeric evaluation like the interval, written to base.Count.
        /// </summary>
        private void EvaluateCountScript(IScriptContext context)
        {
            if (countScript == null)
            {
                return;
            }

            try
            {
                base.Count = context.EvaluateAsNumeric(countScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        /// <summary>
        /// Numeric evaluation like the interval, written to base.HoldTime.
        /// </summary>
        private void EvaluateHoldTimeScript(IScriptContext context)
        {
            if (holdTimeScript == null)
            {
                return;
            }

            try
            {
                base.HoldTime = context.EvaluateAsNumeric(holdTimeScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        /// <summary>
        /// Numeric evaluation like the interval, written to base.BaseHoldTime.
        /// </summary>
        private void EvaluateBaseHoldTimeScript(IScriptContext context)
        {
            if (baseHoldTimeScript == null)
            {
                return;
            }

            try
            {
                base.BaseHoldTime = context.EvaluateAsNumeric(baseHoldTimeScript);
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        /// <summary>
        /// String evaluation resolved against SamplingStepMode.Set; an unknown name becomes
        /// SmuSamplingStepModeOutOfOptionsException with the value and set.
        /// </summary>
        private void EvaluateSteppingScript(IScriptContext context)
        {
            if (steppingScript == null)
            {
                return;
            }

            try
            {
                base.Stepping = DescriptorResolver.Resolve(context.EvaluateAsString(steppingScript), SamplingStepMode.Set);
            }
            catch (NonStringScriptException)
            {
                throw;
            }
            catch (UnresolvedDescriptorException x)
            {
               throw new SmuSamplingStepModeOutOfOptionsException(x.Value, SamplingStepMode.Set);
            }
        }

        /// <summary>
        /// String evaluation resolved against PostSamplingOutput.Set; an unknown name becomes
        /// PostOutputOutOfOptionsException with the value and set.
        /// </summary>
        private void EvaluatePostOutputScript(IScriptContext context)
        {
            if (postOutputScript == null)
            {
                return;
            }

            try
            {
                base.PostOutput = DescriptorResolver.Resolve(context.EvaluateAsString(postOutputScript), PostSamplingOutput.Set);
            }
            catch (NonStringScriptException)
            {
                throw;
            }
            catch (UnresolvedDescriptorException x)
            {
                throw new PostOutputOutOfOptionsException(x.Value, PostSamplingOutput.Set);
            }
        }

        /// <summary>
        /// String evaluation resolved against Switch.Set; an unknown name becomes
        /// BiasRetentionOutOfOptionsException with the value and set.
        /// </summary>
        private void EvaluateBiasRetentionScript(IScriptContext context)
        {
            if (biasRetentionScript == null)
            {
                return;
            }

            try
            {
                base.BiasRetention = DescriptorResolver.Resolve(context.EvaluateAsString(biasRetentionScript), Switch.Set);
            }
            catch (NonStringScriptException)
            {
                throw;
            }
            catch (UnresolvedDescriptorException x)
            {
                throw new BiasRetentionOutOfOptionsException(x.Value, Switch.Set);
            }
        }

        #region Fields
        /// <summary>
        /// Each script field is null while its setting is a plain typed value and holds expression
        /// text while the setting awaits Evaluate.
        /// </summary>
        private string scaleScript;
        private string intervalScript; 
        private string countScript;    
        private string holdTimeScript; 
        private string baseHoldTimeScript;
        private string steppingScript;
        private string postOutputScript;
        private string biasRetentionScript;     
        #endregion
    }        
}
