/*
 * Holds a primary SMU current-sweep setup in which each of seven settings (locus, scale, start,
 * stop, step width, compliance, power compliance) is either a concrete value in the base setup or
 * script text to be resolved later. A non-null script field marks its setting as pending, and each
 * public value setter clears its matching script, so the latest assignment wins. Unpack reads
 * named parameters from a package and stores recognised values directly and anything else as
 * scripts. Pack writes the script text where present and the value otherwise. Evaluate resolves
 * each pending script through an IScriptContext into the base setup, and the synchronous channel
 * is evaluated, packed and unpacked only while it is enabled.
 */
using System;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Library;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.PrimitiveTest;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
	/// <summary>
	/// Layers script text over the value-based setup in SmuPrimaryISweepSetup and implements
	/// ISmuPrimaryISweepScript for script evaluation and parameter packing.
	/// </summary>
	public class SmuPrimaryISweepScript
		:SmuPrimaryISweepSetup
		,ISmuPrimaryISweepScript
	{
		/// <summary>
		/// Each script field pairs with one base setting; null means the base value is used as is,
		/// and non-null means that text replaces the value in Pack and is resolved by Evaluate.
		/// </summary>
		private string                         locusScript;
		private string                         scaleScript;
		private string                         startScript;
		private string                         stopScript;
		private string                         stepWidthScript;
		private string                         complianceScript;
		private string                         powerComplianceScript;

		/// <summary>
		/// Builds a standalone setup on a virtual SMU descriptor with a fresh synchronous script,
		/// so every setting starts from the base defaults with no pending scripts.
		/// </summary>
		public SmuPrimaryISweepScript()
		:base
		(
			new NullSetupContext(),
			Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface.SmuDescriptor.CreateVirtual(),
			new SmuSynchronousISweepScript()
		)
		{
			locusScript            = null;
			scaleScript            = null;
			startScript            = null;
			stopScript             = null;
			stepWidthScript        = null;
			complianceScript       = null;
			powerComplianceScript  = null;
		}

		/// <summary>
		/// Copy constructor used by Clone; the script fields are strings, which are immutable, so
		/// sharing the references between copies cannot couple them.
		/// </summary>
		protected SmuPrimaryISweepScript(SmuPrimaryISweepScript x)
		:base
		(
			x
		)
		{
			locusScript            = x.locusScript;
			scaleScript            = x.scaleScript;
			startScript            = x.startScript;
			stopScript             = x.stopScript;
			stepWidthScript        = x.stepWidthScript;
			complianceScript       = x.complianceScript;
			powerComplianceScript  = x.powerComplianceScript;
		}

        public override IDescriptor Locus
        {
            get
            {
				return base.Locus;
			}
			set
			{
				// Storing a concrete value drops any pending locus script, so Pack and Evaluate
				// use this value from now on.
				base.Locus  = value;
				locusScript = null;
			}
		}

		public string LocusScript
		{
			get
			{
				return locusScript;
			}
			set
			{
				// Stores text only and leaves base.Locus untouched until Evaluate resolves the
				// script.
				locusScript = value;
			}
		}

        public override IDescriptor Scale
        {
            get
            {
				return base.Scale;
			}
			set
			{
				base.Scale  = value;
				scaleScript = null;
			}
		}

		public string ScaleScript
		{
			get
			{
				return scaleScript;
			}
			set
			{
				scaleScript = value;
			}
		}

        public override IQualifiedDouble Start
        {
            get
            {
				return base.Start;
			}
			set
			{
				base.Start  = value;
				startScript = null;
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
				return base.Stop;
 			}
			set
			{
				base.Stop  = value;
				stopScript = null;
			}
		}

		public string StopScript
		{
			get
			{
				return stopScript;
			}
			set
			{
				stopScript = value;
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
				base.StepWidth  = value;
				stepWidthScript = null;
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

        /// <summary>
        /// Start, stop and step width together determine the count, so a pending script in any of
        /// them means the base values cannot give a real count.
        /// </summary>
        public override IQualifiedDouble StepCount
        {
            get 
            {
				// only count if it's valid
				if ((startScript != null) || (stopScript != null) || (stepWidthScript != null))
				{
					// Reports NaN marked invalid rather than a count derived from stale base
					// values; locus, scale and compliance scripts do not affect this.
					return new IntegralQualifiedDouble(Double.NaN, new InvalidValidityQualifier());				}
               return base.StepCount;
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
				base.Compliance  = value;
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

        public override IQualifiedDouble PowerCompliance
        {
            get
            {
				return base.PowerCompliance;
			}
			set
			{
				base.PowerCompliance  = value;
				powerComplianceScript = null;
			}
		}

		public string PowerComplianceScript
		{
			get
			{
				return powerComplianceScript;
			}
			set
			{
				// Any exception other than ArgumentException propagates and leaves the previous
				// script unchanged.
				try
				{
					// Text the base accepts as a power compliance is applied as a value and clears
					// the script. Only text rejected with ArgumentException is kept, for
					// evaluation at run time.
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
            get
            {
				// A pending power compliance script makes the setup report not compliant, whatever
				// the base value currently says.
				return ((powerComplianceScript == null) && (base.PowerCompliant));
			}
		}

        /// <summary>
        /// Both explicit interface views return the same typed Synchronous object.
        /// </summary>
        ISmuSynchronousSweepScript ISmuPrimarySweepScript.Synchronous
        {
            get
            {
                return this.Synchronous;
            }
        }

        ISmuSynchronousISweepScript ISmuPrimaryISweepScript.Synchronous
        {
            get
            {
                return this.Synchronous;
            }
        }

        public SmuSynchronousISweepScript Synchronous
        {
            get
            {
                // The default constructor supplies a SmuSynchronousISweepScript; if the base holds
                // any other type, this cast throws InvalidCastException.
                return (SmuSynchronousISweepScript)base.Synchronous;
            }
        }

		public override object Clone()
		{
			// Goes through the copy constructor so the script fields are carried along with the
			// base state.
			return new SmuPrimaryISweepScript(this);
		}

		/// <summary>
		/// Each helper returns at once when its script is null. A script that fails to evaluate
		/// throws out of this method, leaving earlier settings already applied and later ones
		/// unevaluated. The helpers write to the base properties directly, so the script fields
		/// stay set afterwards; StepCount keeps reporting NaN and Pack keeps writing the script
		/// text.
		/// </summary>
		public void Evaluate(IScriptContext context)
		{
			Throw.ForNull(context);

			// evaluate scripts into current setup...
			EvaluateLocusScript(context);
			EvaluateScaleScript(context);
			EvaluateStartScript(context);
			EvaluateStopScript(context);
			EvaluateStepWidthScript(context);
			EvaluateComplianceScript(context);
			EvaluatePowerComplianceScript(context);

			// The synchronous channel is evaluated only if it is enabled and also implements
			// IScript.
			if (base.Synchronous.Enabled)
			{
				IScript syncSetup = base.Synchronous as IScript;
				if (syncSetup != null)
				{
					syncSetup.Evaluate(context);
				}
			}
		}

		/// <summary>
		/// Every entry goes at index 0. Scripts are written as strings and values as doubles, and
		/// Unpack relies on that type difference to tell them apart. Locus and Scale are always
		/// strings, either descriptor text or script text, so Unpack tells those two apart by
		/// lookup instead.
		/// </summary>
		public void Pack(IParameterPack package)
		{
			Throw.ForNull(package);

            // Primary Channel sweep group
            package.AddParameter
            (
				"Measurement.Primary.Locus",
				0,
				(LocusScript == null) ? Locus.ToString() : LocusScript
            );

            package.AddParameter
            (
				"Measurement.Primary.Scale",
				0,
				(ScaleScript == null) ? Scale.ToString() : ScaleScript
            );

			if (StartScript != null)
			{
				package.AddParameter("Measurement.Primary.Start", 0, StartScript);
			}
			else
			{
				package.AddParameter("Measurement.Primary.Start", 0, Start.Value);
			}

			if (StopScript != null)
			{
				package.AddParameter("Measurement.Primary.Stop", 0, StopScript);
			}
			else
			{
				package.AddParameter("Measurement.Primary.Stop", 0, Stop.Value);
			}

			if (StepWidthScript != null)
			{
				package.AddParameter("Measurement.Primary.Step", 0, StepWidthScript);
			}
			else
			{
				package.AddParameter("Measurement.Primary.Step", 0, StepWidth.Value);
			}

			if (ComplianceScript != null)
			{
				package.AddParameter("Measurement.Primary.Compliance", 0, ComplianceScript);
			}
			else
			{
				package.AddParameter("Measurement.Primary.Compliance", 0, Compliance.Value);
			}

			if (PowerComplianceScript != null)
			{
				package.AddParameter("Measurement.Primary.PowerCompliance", 0, PowerComplianceScript);
			}
			else
			{
				package.AddParameter("Measurement.Primary.PowerCompliance", 0, PowerCompliance.Value);
			}

			// The cast exposes Enabled from the setup type; a disabled synchronous channel
			// contributes no parameters.
			if (((SmuSynchronousSweepSetup)Synchronous).Enabled)
			{
				Synchronous.Pack(package);
			}
		}

		/// <summary>
		/// A parameter missing from the package leaves that setting unchanged. Values are assigned
		/// through the public setters, which also clear any earlier script for the same setting.
		/// </summary>
		public void Unpack(IParameterPack package)
		{
			Throw.ForNull(package);

			// unpack primary sweep parameters into current setup

            Parameter primaryLocusSetting = package.Parameters["Measurement.Primary.Locus"];
            if (primaryLocusSetting != null)
            {
                string valueStr = null;
                primaryLocusSetting.GetValue(ref valueStr);

				// Text that names a known locus becomes the concrete Locus; any other text,
				// including a script expression, is kept as LocusScript.
				IDescriptor quadrant = SweepMode.FindInLoci(valueStr);
				if (quadrant != null)
				{
					Locus = quadrant;
				}
				else
				{
					LocusScript = valueStr;
				}
			}

			// a scale setting will have either a value (string), or it will have a script
			Parameter primaryScaleSetting = package.Parameters["Measurement.Primary.Scale"];
            if (primaryScaleSetting != null)
            {
                string scaleStr = null;
                primaryScaleSetting.GetValue(ref scaleStr);

				// Same rule as for the locus: a recognised scale name is applied as a value and
				// any other text is stored as ScaleScript.
				IDescriptor scaleType = SweepScale.FindInSet(scaleStr);
				if (scaleType != null)
				{
					Scale = scaleType;
				}
				else
				{
					ScaleScript = scaleStr;
				}
			}

			// the start, stop, step and compliance values get unpacked as scripts _OR_ as double values
			Parameter primaryStartSetting = package.Parameters["Measurement.Primary.Start"];
			if (primaryStartSetting != null)
			{
				string startStr = null;
				primaryStartSetting.GetValue(ref startStr);

				// if the setting came out a string, it was a script...
				if (startStr != null)
				{
					// we don't have the ScriptContext, so cannot infer the type yet
					StartScript = startStr;
				}
			else
				{
					// a double is the only type expected, so init to current value and unpack
					double startVal = Start.Value;
					primaryStartSetting.GetValue(ref startVal);

					// Going through the Start setter also clears any start script left from
					// earlier.
					Start = new FullScaleQualifiedDouble(startVal);
				}
			}

			Parameter primaryStopSetting = package.Parameters["Measurement.Primary.Stop"];
			if (primaryStopSetting != null)
			{
				string stopStr = null;
				primaryStopSetting.GetValue(ref stopStr);

				// if the setting came out a string, it was a script...
				if (stopStr != null)
				{
					StopScript = stopStr;
				}
				else
				{
					double stopVal = Stop.Value;
					primaryStopSetting.GetValue(ref stopVal);

					Stop = new FullScaleQualifiedDouble(stopVal);
				}
			}

			Parameter primaryStepSetting = package.Parameters["Measurement.Primary.Step"];
			if (primaryStepSetting != null)
			{
				string stepStr = null;
				primaryStepSetting.GetValue(ref stepStr);

				// if the setting came out a string, it was a script...
				if (stepStr != null)
				{
					StepWidthScript = stepStr;
				}
				else
				{
					double stepVal = StepWidth.Value;
					primaryStepSetting.GetValue(ref stepVal);

					StepWidth = new FullScaleQualifiedDouble(stepVal);
				}
			}

			Parameter primaryComplianceSetting = package.Parameters["Measurement.Primary.Compliance"];
			if (primaryComplianceSetting != null)
			{
				string complianceStr = null;
				primaryComplianceSetting.GetValue(ref complianceStr);

				// if the setting came out a string, it was a script...
				if (complianceStr != null)
				{
					ComplianceScript = complianceStr;
				}
				else
				{
					double complianceVal = Compliance.Value;
					primaryComplianceSetting.GetValue(ref complianceVal);

					Compliance = new FullScaleQualifiedDouble(complianceVal);
				}
			}

			Parameter primaryPowerComplianceSetting = package.Parameters["Measurement.Primary.PowerCompliance"];
			if (primaryPowerComplianceSetting != null)
			{
				string powerComplianceStr = null;
				primaryPowerComplianceSetting.GetValue(ref powerComplianceStr);

				// if the setting came out a string, it was a script...
				if (powerComplianceStr != null)
				{
					PowerComplianceScript = powerComplianceStr;
				}
				else
				{
					double powerComplianceVal = PowerCompliance.Value;
					primaryPowerComplianceSetting.GetValue(ref powerComplianceVal);

                    // If the setup rejects the number, the text is written to the field directly
                    // rather than through PowerComplianceScript, so it is not parsed again here.
                    try
                    {
                        PowerCompliance = new FullScaleQualifiedDouble(powerComplianceVal);
                    }
                    catch (SetupException)
                    {
                        // A numeric value the setup rejects is kept as script text, so the limit
                        // is deferred to evaluation instead of being lost.
                        powerComplianceScript = powerComplianceVal.ToString();
                    }
				}
			}

			// The channel must already be enabled before Unpack for its parameters to be read;
			// enabling it afterwards does not replay them.
			if (((SmuSynchronousSweepSetup)Synchronous).Enabled)
			{
				Synchronous.Unpack(package);
			}
		}

		private void EvaluateLocusScript(IScriptContext context)
		{
			if (locusScript == null)
			{
				return;
			}

			try
			{
				// base.Locus is written directly so that locusScript survives evaluation;
				// NonStringScriptException from the context reaches Evaluate's caller unchanged.
				base.Locus = SweepMode.FindInLoci(context.EvaluateAsString(locusScript));
			}
			catch (NonStringScriptException)
			{
				throw;
			}
		}

		private void EvaluateScaleScript(IScriptContext context)
		{
			if (scaleScript == null)
			{
				return;
			}

			try
			{
				// Resolves the text to a scale descriptor in the same way the locus helper does
				// and assigns it to base.Scale without clearing scaleScript.
				base.Scale = SweepScale.FindInSet(context.EvaluateAsString(scaleScript));
			}
			catch (NonStringScriptException)
			{
				throw;
			}
		}

		private void EvaluateStartScript(IScriptContext context)
		{
			if (startScript == null)
			{
				return;
			}

			try
			{
				// The numeric result goes straight into base.Start, and startScript is kept.
				base.Start = context.EvaluateAsNumeric(startScript);
			}
			catch (NonNumericScriptException)
			{
				throw;
			}
		}

		private void EvaluateStopScript(IScriptContext context)
		{
			if (stopScript == null)
			{
				return;
			}

			try
			{
				// Same pattern as start: the number is written to base.Stop and stopScript is
				// kept.
				base.Stop = context.EvaluateAsNumeric(stopScript);
			}
			catch (NonNumericScriptException)
			{
				throw;
			}
		}

		private void EvaluateStepWidthScript(IScriptContext context)
		{
			if (stepWidthScript == null)
			{
				return;
			}

			try
			{
				// Unlike the other numeric settings, the evaluated width goes through FixStepWidth
				// instead of the StepWidth setter.
				FixStepWidth(context.EvaluateAsNumeric(stepWidthScript));
			}
			catch (NonNumericScriptException)
			{
				throw;
			}
		}

		private void EvaluateComplianceScript(IScriptContext context)
		{
			if (complianceScript == null)
			{
				return;
			}

			try
			{
				// The number is written to base.Compliance, and NonNumericScriptException passes
				// through to the caller.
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
			{
				return;
			}

			try
			{
				// The evaluated number is assigned directly and does not go through
				// ParseAsPowerCompliance, which only runs in the PowerComplianceScript setter.
				base.PowerCompliance = context.EvaluateAsNumeric(powerComplianceScript);
			}
			catch (NonNumericScriptException)
			{
				throw;
			}
		}
	}
}
