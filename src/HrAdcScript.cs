/*
 * Holds high-resolution ADC settings in which the integration mode and the coefficient may each be
 * a literal value or script text. The constructor gives the base one script-capable
 * integration-time object each for auto, manual and PLC, and setting the mode can change which one
 * IntegTime returns. Evaluate resolves the mode script first and then evaluates the selected
 * object, so a coefficient carried over on a mode change is evaluated on the new object. Pack
 * writes auto-zero, mode and coefficient, preferring script text over values, and Unpack reads
 * them back in that order.
 */
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
  public class HrAdcScript : HrAdcSetup, IHrAdcScript
  {
    public HrAdcScript()
      : base(new NullSetupContext(), new HrAdcAutoIntegTimeScript(), new HrAdcManualIntegTimeScript(), new HrAdcPlcIntegTimeScript())
    {
      modeScript = null;
    }

    protected HrAdcScript( HrAdcScript x ) : base(x) { modeScript = x.modeScript; }

    public override IDescriptor Mode
    {
      get
      {
        return base.Mode;
      }
      set
      {
        base.Mode = value;
        // Assigning a descriptor drops any mode script, so Pack and Evaluate use the descriptor.
        modeScript = null;
      }
    }

    public string ModeScript
    {
      get { return modeScript; }
      set { modeScript = value; }
    }

    public new IHrAdcIntegTimeScript IntegTime
    {
      get { return (IHrAdcIntegTimeScript) base.IntegTime; }
      set { base.IntegTime = (IHrAdcIntegTimeSetup) value; }
    }

    IHrAdcAutoIntegTimeScript IHrAdcScript.Auto
    {
      get { return (IHrAdcAutoIntegTimeScript) base.Auto; }
    }

    public new HrAdcAutoIntegTimeScript Auto
    {
      get { return (HrAdcAutoIntegTimeScript) base.Auto; }
    }

    IHrAdcManualIntegTimeScript IHrAdcScript.Manual
    {
      get { return (IHrAdcManualIntegTimeScript) base.Manual; }
    }

    public new HrAdcManualIntegTimeScript Manual
    {
      get { return (HrAdcManualIntegTimeScript) base.Manual; }
    }

    IHrAdcPlcIntegTimeScript IHrAdcScript.Plc
    {
      get { return (IHrAdcPlcIntegTimeScript) base.Plc; }
    }

    public new HrAdcPlcIntegTimeScript Plc
    {
      get { return (HrAdcPlcIntegTimeScript) base.Plc; }
    }

    // Applying settings, packing, unpacking
    public override object Clone() { return new HrAdcScript(this); }

    public void Evaluate( IScriptContext context )
    {
      Throw.ForNull(context);
      EvaluateModeScript(context);
      // Only an integration-time object that implements IScript is evaluated; otherwise only the
      // mode change applies.
      var script = base.IntegTime as IScript;
      if ( script != null ) { script.Evaluate(context); }
    }

    /// <summary>
    /// Each parameter is written at index 0, with the mode as script text when one is set and
    /// otherwise as the descriptor's text.
    /// </summary>
    public void Pack( IParameterPack package )
    {
      Throw.ForNull(package);
      package.AddParameter("Measurement.Adc.HighResolution.AutoZero", 0, AutoZeroSwitch.ToString());
      package.AddParameter("Measurement.Adc.HighResolution.Mode", 0, modeScript == null ? Mode.ToString() : modeScript);
      if ( IntegTime.CoeffScript != null )
      {
        package.AddParameter("Measurement.Adc.HighResolution.Coeff", 0, IntegTime.CoeffScript);
      }
      else
      {
        package.AddParameter("Measurement.Adc.HighResolution.Coeff", 0, base.IntegTime.Coeff.Value);
      }
    }

    public void Unpack( IParameterPack package )
    {
      Throw.ForNull(package);
      Parameter parameter;

      parameter = package.Parameters["Measurement.Adc.HighResolution.AutoZero"];
      if ( parameter != null )
      {
        string value = null;
        parameter.GetValue(ref value);
        Switch type = Switch.FindInSet(value);
        if ( type != null ) { AutoZeroSwitch = type; }
      }

      parameter = package.Parameters["Measurement.Adc.HighResolution.Mode"];
      if ( parameter != null )
      {
        string value = null;
        parameter.GetValue(ref value);
        // Text that names a known mode sets Mode, which clears the mode script. Any other text is
        // kept as a mode script for Evaluate to resolve.
        IDescriptor mode = HrAdcIntegTimeSetup.IntegrationMode.FindInSet(value);
        if ( mode != null ) { Mode = mode; }
        else { modeScript = value; }                                      // "Adc.HighResolution.Mode" may be anything.
      }

      // Read after the mode because setting Mode can swap the object IntegTime returns, and the
      // coefficient must land on the object the new mode selects.
      parameter = package.Parameters["Measurement.Adc.HighResolution.Coeff"];
      if ( parameter != null )
      {
        string value = null;
        parameter.GetValue(ref value);
        if ( value != null ) { IntegTime.CoeffScript = value; }           // "Adc.HighResolution.Coeff" is script form 1.
        else                                                              // "Adc.HighResolution.Coeff" is script form 2.
        {
          // When no string is read, the parameter is read as a double, starting from the current
          // coefficient. The result is assigned as a full-scale value through the Coeff setter,
          // which in the script classes also clears their coefficient script.
          double value2 = base.IntegTime.Coeff.Value;
          parameter.GetValue(ref value2);
          base.IntegTime.Coeff = new FullScaleQualifiedDouble(value2);
        }
      }
    }

    private void EvaluateModeScript( IScriptContext context )
    {
      if ( modeScript == null ) { return; }
      try
      {
        object oldIntegTimeKey = IntegTime;
        // Assigns base.Mode rather than Mode so the mode script survives for the next evaluation.
        // If Resolve throws, Mode stays unchanged.
        base.Mode = DescriptorResolver.Resolve(context.EvaluateAsString(modeScript), Modes);
        object newIntegTimeKey = IntegTime;
        if ( newIntegTimeKey != oldIntegTimeKey )                         // The object is changed.
        {
          var oldSetup = (IHrAdcIntegTimeScript) oldIntegTimeKey;
          var newSetup = (IHrAdcIntegTimeScript) newIntegTimeKey;
          // If the old object held a coefficient script, the new object gets the same script and
          // evaluates it next. If not, the new object takes the old numeric value, and its own
          // script is cleared.
          if ( oldSetup.CoeffScript == null )
          {
            (newSetup as IHrAdcIntegTimeSetup).Coeff = (oldSetup as IHrAdcIntegTimeSetup).Coeff;
          }
          else
          {
            newSetup.CoeffScript = oldSetup.CoeffScript;
          }
        }
      }
      catch ( NonStringScriptException )                                  // "Adc.HighResolution.Mode" must be a quoted string literal.
      {
        throw;
      }
      catch ( UnresolvedDescriptorException unresolvedDescriptor )        // "Adc.HighResolution.Mode" must be a descriptor.
      {
        // A name that matches no mode is reported with the rejected text and the allowed Modes; a
        // non-string result propagates unchanged above.
        throw new HrAdcIntegModeOutOfOptionsException(unresolvedDescriptor.Value, Modes);
      }
    }

    /// <summary>
    /// Null means Mode itself is the effective mode.
    /// </summary>
    private string modeScript;
  }
}
