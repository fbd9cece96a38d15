/*
 * Adds optional script text to each of the six pulse values of an SPGU pulse source (Base, Peak,
 * Delay, Width, Leading, Trailing), next to the numeric values held by the inherited setup.
 * Assigning a number through its property clears that value's script, while assigning a script
 * leaves the number as it is. Evaluate resolves each non-null script to a number through the
 * script context and hands it to the matching setter. Pack and Unpack move every value to and from
 * a parameter package under a fixed key and slot index, writing the script when there is one and
 * the number otherwise. Unpack keeps any number the setup rejects as script text.
 */
using System;

using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods;
using T = Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Transport;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.DataModels;




using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
	/// <summary>
	/// A null script field means the inherited numeric value is used as is; a non-null one replaces
	/// that number in Pack and is turned into a number by Evaluate.
	/// </summary>
	public class SpguPulseSourceScript : SpguPulseSourceSetup, T.ISpguPulseSourceScript
	{
        /// <summary>
        /// Script text for Base, or null when the numeric Base applies; the other five fields
        /// follow the same rule for their own values.
        /// </summary>
        private string baseScript;
        private string peakScript;
        private string delayScript;
        private string widthScript;
        private string leadingScript;
        private string trailingScript;

        #region Constructor
        /// <summary>
        /// ctor
        /// </summary>
		public SpguPulseSourceScript() : this(new NullSetupContext(), SpguDescriptor.CreateVirtual()) {}

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="context"></param>
        public SpguPulseSourceScript(ISetupContext context, SpguDescriptor spguDscr)
            : base(context, spguDscr)
        {
            // A new setup starts with every value numeric, so Pack writes the inherited numbers
            // until a script is assigned.
            this.baseScript = null;
            this.peakScript = null;
            this.delayScript = null;
            this.widthScript = null;
            this.leadingScript = null;
            this.trailingScript = null;
        }

        /// <summary>
        /// copy ctor
        /// </summary>
        /// <param name="x"></param>
        protected SpguPulseSourceScript(SpguPulseSourceScript x)
            : base(x)
        {
            // Strings are immutable, so sharing them between the copy and the original keeps each
            // one unaffected by later script assignments on the other.
            this.baseScript = x.baseScript;
            this.peakScript = x.peakScript;
            this.delayScript = x.delayScript;
            this.widthScript = x.widthScript;
            this.leadingScript = x.leadingScript;
            this.trailingScript = x.trailingScript;
        }

        #endregion


        #region Accessor

        public override IQualifiedDouble Base
        {
            get { return base.Base; }
            // Setting a number discards the Base script so that Pack, which prefers the script,
            // sends the new number and not stale text; Peak, Delay, Width, Leading and Trailing do
            // the same.
            set { base.Base = value; this.baseScript = null; }
        }

        public string BaseScript
        {
            get { return this.baseScript; }
            // Assigning a script leaves the numeric Base unchanged until Evaluate runs; assigning
            // null puts Base back to plain numeric use.
            set { this.baseScript = value; }
        }

        public override IQualifiedDouble Peak
        {
            get { return base.Peak; }
            set { base.Peak = value; this.peakScript = null; }
        }

        public string PeakScript
        {
            get { return this.peakScript; }
            set { this.peakScript = value; }
        }

        public override IQualifiedDouble Delay
        {
            get { return base.Delay; }
            set { base.Delay = value; this.delayScript = null; }
        }

        public string DelayScript
        {
            get { return this.delayScript; }
            set { this.delayScript = value; }
        }

        public override IQualifiedDouble Width
        {
            get { return base.Width; }
            set { base.Width = value; this.widthScript = null; }
        }

        public string WidthScript
        {
            get { return this.widthScript; }
            set { this.widthScript = value; }
        }

        public override IQualifiedDouble Leading
        {
            get { return base.Leading; }
            set { base.Leading = value; this.leadingScript = null; }
        }

        public string LeadingScript
        {
            get { return this.leadingScript; }
            set { this.leadingScript = value; }
        }

        public override IQualifiedDouble Trailing
        {
            get { return base.Trailing; }
            set { base.Trailing = value; this.trailingScript = null; }
        }

        public string TrailingScript
        {
            get { return this.trailingScript; }
            set { this.trailingScript = value; }
        }
		#endregion



        #region Implementation of ICloneable<SpguPulseSourceScript> Members

        public override object Clone()
        {
            // Goes through the copy constructor, so the clone carries the script strings as well
            // as the inherited settings.
            return new SpguPulseSourceScript(this);
        }

        #endregion


        #region Implementation of IScript Members

        public void Evaluate(IScriptContext context)
        {
            // The null check comes before the Enabled test, so a null context throws even for a
            // disabled source.
            Throw.ForNull(context);
            // A disabled source leaves all its scripts and numbers as they are.
            if (!Enabled)
            {
                return;
            }

            // Scripts are applied in this fixed order; if one throws, the values before it have
            // already been set and the ones after it are not evaluated.
            this.EvaluateBaseScript(context);
            this.EvaluatePeakScript(context);
            this.EvaluateDelayScript(context);
            this.EvaluateWidthScript(context);
            this.EvaluateLeadingScript(context);
            this.EvaluateTrailingScript(context);
        }

        #endregion

        #region Implementation of IPackable Members

        public void Pack(IParameterPack package, int index)
        {
            // Each value is written once under its own key at the given index, as the script
            // string when one is set and as the inherited Value otherwise, so Unpack must be
            // called with the same index to read it back.
            Throw.ForNull(package);

            // Pack parameters needed by firmware.
            if (this.BaseScript != null)
            {
                package.AddParameter("Measurement.Spgu.Pulse.PulseUnit.PrimaryPulseSource.Base", index, this.BaseScript);
            }
            else
            {
                package.AddParameter("Measurement.Spgu.Pulse.PulseUnit.PrimaryPulseSource.Base", index, this.Base.Value);
            }

            if (this.PeakScript != null)
            {
                package.AddParameter("Measurement.Spgu.Pulse.PulseUnit.PrimaryPulseSource.Peak", index, this.PeakScript);
            }
            else
            {
                package.AddParameter("Measurement.Spgu.Pulse.PulseUnit.PrimaryPulseSource.Peak", index, this.Peak.Value);
            }

            if (this.DelayScript != null)
            {
                package.AddParameter("Measurement.Spgu.Pulse.PulseUnit.PrimaryPulseSource.Delay", index, this.DelayScript);
            }
            else
            {
                package.AddParameter("Measurement.Spgu.Pulse.PulseUnit.PrimaryPulseSource.Delay", index, this.Delay.Value);
            }

            if (this.WidthScript != null)
            {
                package.AddParameter("Measurement.Spgu.Pulse.PulseUnit.PrimaryPulseSource.Width", index, this.WidthScript);
            }
            else
            {
                package.AddParameter("Measurement.Spgu.Pulse.PulseUnit.PrimaryPulseSource.Width", index, this.Width.Value);
            }

            if (this.LeadingScript != null)
            {
                package.AddParameter("Measurement.Spgu.Pulse.PulseUnit.PrimaryPulseSource.Leading", index, this.LeadingScript);
            }
            else
            {
                package.AddParameter("Measurement.Spgu.Pulse.PulseUnit.PrimaryPulseSource.Leading", index, this.Leading.Value);
            }

            if (this.TrailingScript != null)
            {
                package.AddParameter("Measurement.Spgu.Pulse.PulseUnit.PrimaryPulseSource.Trailing", index, this.TrailingScript);
            }
            else
            {
                package.AddParameter("Measurement.Spgu.Pulse.PulseUnit.PrimaryPulseSource.Trailing", index, this.Trailing.Value);
            }
        }
        #endregion

        #region IPackable Members

        public void Unpack(IParameterPack package, int index)
        {
            // Keys missing from the package leave the matching number and script untouched, so a
            // package carrying only some keys updates only those values.
            Throw.ForNull(package);

            // Unpack parameters needed by firmware.
            Parameter primary_base = package.Parameters["Measurement.Spgu.Pulse.PulseUnit.PrimaryPulseSource.Base", index];
            // A null Parameter means this key has no entry at this index.
            if (primary_base != null)
            {
                // Starts null so the numeric branch is taken whenever GetValue does not supply a
                // string.
                string script_primary_base = null;
                primary_base.GetValue(ref script_primary_base);
                if (script_primary_base != null)
                {
                    // Text is kept as a script, and the numeric Base stays as it is until Evaluate
                    // runs.
                    this.BaseScript = script_primary_base;
                }
                else
                {
                    // Seeded with the current Base, so that value is what remains if GetValue does
                    // not write a number.
                    double value_primary_base = this.Base.Value;
                    primary_base.GetValue(ref value_primary_base);
                    try
                    {
                        // The number is wrapped as a FullScaleQualifiedDouble and passed to the
                        // inherited setter, which may reject it with SetupException.
                        base.SetBase(new FullScaleQualifiedDouble(value_primary_base));
                    }
                    catch (SetupException)
                    {
                        // A rejected number is stored as script text, for example 12.5 becomes the
                        // script "12.5", so it is not lost and goes through EvaluateAsNumeric and
                        // SetBase again on the next Evaluate.
                        this.BaseScript = value_primary_base.ToString();
                    }
                }
            }

            // Peak, Delay, Width, Leading and Trailing repeat the Base steps, each with its own
            // key and setter.
            Parameter primary_peak = package.Parameters["Measurement.Spgu.Pulse.PulseUnit.PrimaryPulseSource.Peak", index];
            if (primary_peak != null)
            {
                string script_primary_peak = null;
                primary_peak.GetValue(ref script_primary_peak);
                if (script_primary_peak != null)
                {
                    this.PeakScript = script_primary_peak;
                }
                else
                {
                    double value_primary_peak = this.Peak.Value;
                    primary_peak.GetValue(ref value_primary_peak);
                    try
                    {
                        base.SetPeak(new FullScaleQualifiedDouble(value_primary_peak));
                    }
                    catch (SetupException)
                    {
                        this.PeakScript = value_primary_peak.ToString();
                    }
                }
            }

            Parameter primary_delay = package.Parameters["Measurement.Spgu.Pulse.PulseUnit.PrimaryPulseSource.Delay", index];
            if (primary_delay != null)
            {
                string script_primary_delay = null;
                primary_delay.GetValue(ref script_primary_delay);
                if (script_primary_delay != null)
                {
                    this.DelayScript = script_primary_delay;
                }
                else
                {
                    double value_primary_delay = this.Delay.Value;
                    primary_delay.GetValue(ref value_primary_delay);
                    try
                    {
                        base.SetDelay(new FullScaleQualifiedDouble(value_primary_delay));
                    }
                    catch (SetupException)
                    {
                        this.DelayScript = value_primary_delay.ToString();
                    }
                }
            }

            Parameter primary_width = package.Parameters["Measurement.Spgu.Pulse.PulseUnit.PrimaryPulseSource.Width", index];
            if (primary_width != null)
            {
                string script_primary_width = null;
                primary_width.GetValue(ref script_primary_width);
                if (script_primary_width != null)
                {
                    this.WidthScript = script_primary_width;
                }
                else
                {
                    double value_primary_width = this.Width.Value;
                    primary_width.GetValue(ref value_primary_width);
                    try
                    {
                        base.SetWidth(new FullScaleQualifiedDouble(value_primary_width));
                    }
                    catch (SetupException)
                    {
                        this.WidthScript = value_primary_width.ToString();
                    }
                }
            }

            Parameter primary_leading = package.Parameters["Measurement.Spgu.Pulse.PulseUnit.PrimaryPulseSource.Leading", index];
            if (primary_leading != null)
            {
                string script_primary_leading = null;
                primary_leading.GetValue(ref script_primary_leading);
                if (script_primary_leading != null)
                {
                    this.LeadingScript = script_primary_leading;
                }
                else
                {
                    double value_primary_leading = this.Leading.Value;
                    primary_leading.GetValue(ref value_primary_leading);
                    try
                    {
                        base.SetLeading(new FullScaleQualifiedDouble(value_primary_leading));
                    }
                    catch (SetupException)
                    {
                        this.LeadingScript = value_primary_leading.ToString();
                    }
                }
            }

            Parameter primary_trailing = package.Parameters["Measurement.Spgu.Pulse.PulseUnit.PrimaryPulseSource.Trailing", index];
            if (primary_trailing != null)
            {
                string script_primary_trailing = null;
                primary_trailing.GetValue(ref script_primary_trailing);
                if (script_primary_trailing != null)
                {
                    this.TrailingScript = script_primary_trailing;
                }
                else
                {
                    double value_primary_trailing = this.Trailing.Value;
                    primary_trailing.GetValue(ref value_primary_trailing);
                    try
                    {
                        base.SetTrailing(new FullScaleQualifiedDouble(value_primary_trailing));
                    }
                    catch (SetupException)
                    {
                        this.TrailingScript = value_primary_trailing.ToString();
                    }
                }
            }
        }

        #endregion



        #region Implementation

        /// <summary>
        /// Returns at once when there is no script, leaving the numeric Base as set; otherwise the
        /// script's numeric result is handed to SetBase.
        /// </summary>
        private void EvaluateBaseScript(IScriptContext context)
        {
            if (this.baseScript == null)
            {
                return;
            }

            try
            {
                // The context resolves the script text to a number, and that result goes to
                // SetBase.
                this.SetBase(context.EvaluateAsNumeric(this.baseScript));
            }
            catch (NonNumericScriptException)
            {
                // A script that does not yield a number rethrows the same exception, ending
                // Evaluate before the remaining scripts run.
                throw;
            }
        }

        /// <summary>
        /// Same steps as EvaluateBaseScript, applied to the Peak script and SetPeak.
        /// </summary>
        private void EvaluatePeakScript(IScriptContext context)
        {
            if (this.peakScript == null)
            {
                return;
            }

            try
            {
                this.SetPeak(context.EvaluateAsNumeric(this.peakScript));
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        private void EvaluateDelayScript(IScriptContext context)
        {
            if (this.delayScript == null)
            {
                return;
            }

            try
            {
                this.SetDelay(context.EvaluateAsNumeric(this.delayScript));
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        private void EvaluateWidthScript(IScriptContext context)
        {
            if (this.widthScript == null)
            {
                return;
            }

            try
            {
                this.SetWidth(context.EvaluateAsNumeric(this.widthScript));
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        private void EvaluateLeadingScript(IScriptContext context)
        {
            if (this.leadingScript == null)
            {
                return;
            }

            try
            {
                this.SetLeading(context.EvaluateAsNumeric(this.leadingScript));
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        /// <summary>
        /// Same steps again for Trailing, the last value Evaluate applies.
        /// </summary>
        private void EvaluateTrailingScript(IScriptContext context)
        {
            if (this.trailingScript == null)
            {
                return;
            }

            try
            {
                this.SetTrailing(context.EvaluateAsNumeric(this.trailingScript));
            }
            catch (NonNumericScriptException)
            {
                throw;
            }
        }

        #endregion
    }
}
