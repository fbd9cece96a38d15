/*
 * Lets each primary voltage-sweep parameter (locus, scale, start, stop, step width, compliance and
 * power compliance) hold either a fixed value in the base setup or a script string in a matching
 * field. Assigning a fixed value through an overridden setter resets that parameter's script.
 * Evaluate turns each pending script into a value and writes it into the base setup, then
 * evaluates the synchronous sweep if it is enabled. Pack writes script text or the fixed value
 * under "Measurement.Primary.*" names. Unpack reads them back and decides for each one whether the
 * stored text names a known value or must stay a script.
 */
using System;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix {
  /// <summary>
  /// A null script field means the base value is the one in use. A non-null field means the base
  /// value is replaced only when Evaluate runs.
  /// </summary>
  public class SmuPrimaryVSweepScript
    : SmuPrimaryVSweepSetup, ISmuPrimaryVSweepScript {

    //--- (Constructor)

    public SmuPrimaryVSweepScript()
      : base(new NullSetupContext(), SmuDescriptor.CreateVirtual(),
        new SmuSynchronousVSweepScript()) {

      // With no scripts set, every parameter starts as the fixed value held by the base setup.
      locusScript = null;
      scaleScript = null;
      startScript = null;
      stopScript = null;
      stepWidthScript = null;
      complianceScript = null;
      powerComplianceScript = null;
    }

    /// <summary>
    /// The script strings are copied by reference, and strings are immutable, so the clone and the
    /// original can change their scripts independently.
    /// </summary>
    protected SmuPrimaryVSweepScript(SmuPrimaryVSweepScript x)
      : base((SmuPrimaryVSweepSetup)x) {
      
      locusScript = x.locusScript;
      scaleScript = x.scaleScript;
      startScript = x.startScript;
      stopScript = x.stopScript;
      stepWidthScript = x.stepWidthScript;
      complianceScript = x.complianceScript;
      powerComplianceScript = x.powerComplianceScript;
    }


    //--- (ISmuPrimarySweepSetup)

    public override IDescriptor Locus {
      get { return base.Locus; }
      // Dropping the script here makes Pack and Evaluate use the fixed value that was just
      // assigned.
      set { base.Locus = value; locusScript = null; }
    }

    public string LocusScript {
      get { return locusScript; }
      set { locusScript = value; }
    }
    private string locusScript;


    public override IDescriptor Scale {
      get { return base.Scale; }
      set { base.Scale = value; scaleScript = null; }
    }

    public string ScaleScript {
      get { return scaleScript; }
      set { scaleScript = value; }
    }
    private string scaleScript;


    public override IQualifiedDouble Start {
      get { return base.Start; }
      set { base.Start = value; StartScript = null; }
    }

    public string StartScript {
      get { return startScript; }
      set { startScript = value; }
    }
    private string startScript;


    public override IQualifiedDouble Stop {
      get { return base.Stop; }
      set { base.Stop = value; StopScript = null; }
    }

    public string StopScript {
      get { return stopScript; }
      set { stopScript = value; }
    }
    private string stopScript;


    public override IQualifiedDouble StepWidth {
      get { return base.StepWidth; }
      set { base.StepWidth = value; StepWidthScript = null; }
    }

    public string StepWidthScript {
      get { return stepWidthScript; }
      set { stepWidthScript = value; }
    }
    private string stepWidthScript;


    public override IQualifiedDouble StepCount {
      get {
        // If any of start, stop or step width is still a script, the count cannot be derived from
        // the base values. For example, a fixed start of 0 with a scripted stop gives NaN marked
        // invalid instead of a count.
        if (startScript != null || stopScript != null || stepWidthScript != null)
          return new IntegralQualifiedDouble(Double.NaN,
            new InvalidValidityQualifier());
        return base.StepCount;
      }
    }


    public override IQualifiedDouble Compliance {
      get { return base.Compliance; }
      set { base.Compliance = value; ComplianceScript = null; }
    }

    public string ComplianceScript {
      get { return complianceScript; }
      set { complianceScript = value; }
    }
    private string complianceScript;


    public override IQualifiedDouble PowerCompliance {
      get { return base.PowerCompliance; }
      set { base.PowerCompliance = value; PowerComplianceScript = null; }
    }

    public string PowerComplianceScript {
      get { return powerComplianceScript; }
      set {
        try {

          // A value that parses as a fixed power compliance is applied to the base and clears any
          // existing script. Only text that fails to parse with ArgumentException is kept
          // as a script.
          base.ParseAsPowerCompliance(value);
          powerComplianceScript = null;
        }
        catch (System.ArgumentException) {
          // Text the parser rejects is kept verbatim, to be resolved later by
          // EvaluatePowerComplianceScript.
          powerComplianceScript = value;
        }
      }
    }
    private string powerComplianceScript;


    public override bool PowerCompliant {
      get {
        // A pending power compliance script makes this false even when the base setup reports a
        // power compliance.
        return powerComplianceScript == null && base.PowerCompliant;
      }
    }


    /// <summary>
    /// Both explicit interface members return the same object as the typed Synchronous property
    /// below.
    /// </summary>
    ISmuSynchronousSweepScript ISmuPrimarySweepScript.Synchronous {
      get { return Synchronous; }
    }


    //--- (ISmuPrimaryVSweepScript)

    ISmuSynchronousVSweepScript ISmuPrimaryVSweepScript.Synchronous {
      get { return Synchronous; }
    }


    public SmuSynchronousVSweepScript Synchronous {
      // The cast relies on the parameterless constructor handing the base setup a
      // SmuSynchronousVSweepScript.
      get { return (SmuSynchronousVSweepScript)base.Synchronous; }
    }


    //--- (IScript)

    public override object Clone() { return new SmuPrimaryVSweepScript(this); }


    /// <summary>
    /// Results are written through the base setters, not the overrides in this class, so the script
    /// fields stay set and a later call evaluates them again. A script exception propagates at
    /// once, so the parameters after it, and the synchronous sweep, keep their earlier values.
    /// </summary>
    public void Evaluate(IScriptContext context) {
      {
        Throw.ForNull(context);
      }

      EvaluateLocusScript(context);
      EvaluateScaleScript(context);
      EvaluateStartScript(context);
      EvaluateStopScript(context);
      EvaluateStepWidthScript(context);
      EvaluateComplianceScript(context);
      EvaluatePowerComplianceScript(context);

      // The synchronous sweep is evaluated only when it is enabled and implements IScript.
      // Otherwise it is skipped without error.
      if (this.Synchronous.Enabled) {
        IScript subscript = Synchronous as IScript;
        if (subscript != null)
          subscript.Evaluate(context);
      }
    }


    //--- (IPackable)


    public void Pack(IParameterPack package) {
      {
        // A null package is rejected before any parameter is written.
        Throw.ForNull(package);
      }

      package.AddParameter(
        "Measurement.Primary.Locus", 0,
          LocusScript == null
            ? Locus.ToString() : LocusScript);

      package.AddParameter(
        "Measurement.Primary.Scale", 0,
          ScaleScript == null
            ? Scale.ToString() : ScaleScript);

      // Locus and scale above are written as text in either case, and Unpack matches that text
      // against the known values. Each numeric parameter is written either as its script string or
      // as the base double. Unpack tells the two apart by trying the string form first.
      if (StartScript != null)
        package.AddParameter("Measurement.Primary.Start", 0, StartScript);
      else
        package.AddParameter("Measurement.Primary.Start", 0, Start.Value);

      if (StopScript != null)
        package.AddParameter("Measurement.Primary.Stop", 0, StopScript);
      else
        package.AddParameter("Measurement.Primary.Stop", 0, Stop.Value);

      if (StepWidthScript != null)
        package.AddParameter("Measurement.Primary.Step", 0, StepWidthScript);
      else
        package.AddParameter("Measurement.Primary.Step", 0, StepWidth.Value);

      if (ComplianceScript != null)
        package.AddParameter(
          "Measurement.Primary.Compliance", 0, ComplianceScript);
      else
        package.AddParameter(
          "Measurement.Primary.Compliance", 0, Compliance.Value);

      if (PowerComplianceScript != null)
        package.AddParameter(
          "Measurement.Primary.PowerCompliance", 0, PowerComplianceScript);
      else
        package.AddParameter(
          "Measurement.Primary.PowerCompliance", 0, PowerCompliance.Value);

      // Synchronous parameters are added only when it is enabled. Unpack reads them only if the
      // receiving object is already enabled, so the enable state must match before unpacking.
      if (Synchronous.Enabled)
        Synchronous.Pack(package);
    }


    public void Unpack(IParameterPack package) {
      {
        Throw.ForNull(package);
      }

      {
        Parameter param
          = package.Parameters["Measurement.Primary.Locus"];
        // A missing parameter leaves the current locus and its script unchanged.
        if (param != null) {
          string paramScript = null; param.GetValue(ref paramScript);
          IDescriptor locus = SweepMode.FindInLoci(paramScript);
          // Text that names a known locus becomes the fixed value. Any other text is kept as a
          // locus script to be resolved by Evaluate.
          if (locus != null)
            base.Locus = locus;
          else
            LocusScript = paramScript;
        }
      }

      {
        Parameter param
          = package.Parameters["Measurement.Primary.Scale"];
        if (param != null) {
          string paramScript = null; param.GetValue(ref paramScript);
          IDescriptor scale = SweepScale.FindInSet(paramScript);
          if (scale != null)
            base.Scale = scale;
          else
            ScaleScript = paramScript;
        }
      }

      {
        Parameter param
          = package.Parameters["Measurement.Primary.Start"];
        if (param != null) {
          string paramScript = null; param.GetValue(ref paramScript);
          // A non-null string means the start was packed as a script. Otherwise the value is read
          // as a double.
          if (paramScript != null)
            StartScript = paramScript;
          else
          {
            // paramValue starts at the current start value. That value remains if GetValue leaves
            // the reference unchanged.
            double paramValue = Start.Value; param.GetValue(ref paramValue);
            // Writing through base.Start leaves StartScript as it was.
            base.Start = new FullScaleQualifiedDouble(paramValue);
          }
        }
      }

      {
        Parameter param
          = package.Parameters["Measurement.Primary.Stop"];
        if (param != null) {
          string paramScript = null; param.GetValue(ref paramScript);
          if (paramScript != null)
            StopScript = paramScript;
          else
          {
            double paramValue = Stop.Value; param.GetValue(ref paramValue);
            base.Stop = new FullScaleQualifiedDouble(paramValue);
          }
        }
      }

      {
        Parameter param
          = package.Parameters["Measurement.Primary.Step"];
        if (param != null) {
          string paramScript = null; param.GetValue(ref paramScript);
          if (paramScript != null)
            StepWidthScript = paramScript;
          else
          {
            double paramValue = StepWidth.Value; param.GetValue(ref paramValue);
            base.StepWidth = new FullScaleQualifiedDouble(paramValue);
          }
        }
      }

      {
        Parameter param
          = package.Parameters["Measurement.Primary.Compliance"];
        if (param != null) {
          string paramScript = null; param.GetValue(ref paramScript);
          if (paramScript != null)
            ComplianceScript = paramScript;
          else
          {
            double paramValue = Compliance.Value; param.GetValue(ref paramValue);
            base.Compliance = new FullScaleQualifiedDouble(paramValue);
          }
        }
      }

      {
        Parameter param
          = package.Parameters["Measurement.Primary.PowerCompliance"];
        if (param != null) {
          string paramScript = null; param.GetValue(ref paramScript);
          // This goes through the PowerComplianceScript setter, so text that parses as a power
          // compliance becomes a fixed value rather than a script.
          if (paramScript != null)
            PowerComplianceScript = paramScript;
          else
          {
            double paramValue = PowerCompliance.Value;
            param.GetValue(ref paramValue);
            // If the base setup rejects the number with SetupException, the number is kept as
            // script text instead of being lost. For example, 2.5 is stored as "2.5" in the
            // current culture's format and assigned again during Evaluate.
            try {
              base.PowerCompliance = new FullScaleQualifiedDouble(paramValue);
            }
            catch (SetupException) {
              powerComplianceScript = paramValue.ToString();
            }
          }
        }
      }

      // This uses the same enable check as Pack, so synchronous parameters are read only into an
      // enabled synchronous sweep.
      if (this.Synchronous.Enabled)
        Synchronous.Unpack(package);
    }


    //--- (Private methods)

    private void EvaluateLocusScript(IScriptContext context) {
      // A null script means the locus is fixed, so the base value is left as it is.
      if (locusScript == null)
        return;
      try {
        // A NonStringScriptException is rethrown unchanged to the caller of Evaluate.
        base.Locus = SweepMode.FindInLoci(context.EvaluateAsString(locusScript));
      }
      catch (NonStringScriptException) {
        throw;
      }
    }


    private void EvaluateScaleScript(IScriptContext context) {
      if (scaleScript == null)
        return;
      try {
        // The evaluated text is matched against the known scales, and the result goes straight to
        // the base setter.
        base.Scale = SweepScale.FindInSet(context.EvaluateAsString(scaleScript));
      }
      catch (NonStringScriptException) {
        throw;
      }
    }


    private void EvaluateStartScript(IScriptContext context) {
      if (startScript == null)
        return;
      try {
        // The numeric result is assigned through the base setter so that startScript survives for
        // later evaluations.
        base.Start = context.EvaluateAsNumeric(startScript);
      }
      catch (NonNumericScriptException) {
        throw;
      }
    }


    private void EvaluateStopScript(IScriptContext context) {
      if (stopScript == null)
        return;
      try {
        // As with start, the script is kept, and a NonNumericScriptException reaches the caller of
        // Evaluate.
        base.Stop = context.EvaluateAsNumeric(stopScript);
      }
      catch (NonNumericScriptException) {
        throw;
      }
    }


    private void EvaluateStepWidthScript(IScriptContext context) {
      if (stepWidthScript == null)
        return;
      try {
        // Step width is applied through FixStepWidth rather than the StepWidth setter.
        base.FixStepWidth(context.EvaluateAsNumeric(stepWidthScript));
      }
      catch (NonNumericScriptException) {
        throw;
      }
    }


    private void EvaluateComplianceScript(IScriptContext context) {
      if (complianceScript == null)
        return;
      try {
        // The evaluated compliance goes to the base setter, so complianceScript is kept.
        base.Compliance = context.EvaluateAsNumeric(complianceScript);
      }
      catch (NonNumericScriptException) {
        throw;
      }
    }


    private void EvaluatePowerComplianceScript(IScriptContext context) {
      if (powerComplianceScript == null)
        return;
      try {
        // A failure here propagates out of Evaluate before the synchronous sweep is evaluated.
        base.PowerCompliance = context.EvaluateAsNumeric(powerComplianceScript);
      }
      catch (NonNumericScriptException) {
        throw;
      }
    }
  }
}
