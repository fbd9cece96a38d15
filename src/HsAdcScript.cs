/*
 * Holds high-speed ADC settings whose averaging objects, one each for auto, manual and PLC, are
 * script-capable, with the mode optionally held as script text. Setting Mode clears the mode
 * script, while setting ModeScript leaves Mode as it is. The class has no Evaluate, Pack or
 * Unpack, so the mode script is only stored and carried over by the cloning constructor.
 */
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
  public class HsAdcScript : HsAdcSetupStub, IHsAdcScript
  {
    public HsAdcScript()
      : base(new NullSetupContext(), new HsAdcAutoAveragingScript(), new HsAdcManualAveragingScript(), new HsAdcPlcAveragingScript())
    {
      modeScript = null;
    }

    protected HsAdcScript( HsAdcScript x ) : base(x) { modeScript = x.modeScript; }

    public override IDescriptor Mode
    {
      get
      {
        return base.Mode;
      }
      set
      {
        base.Mode = value;
        modeScript = null;
      }
    }

    public string ModeScript
    {
      get { return modeScript; }
      set { modeScript = value; }
    }

    public new IHsAdcAveragingScript Averaging
    {
      get { return (IHsAdcAveragingScript) base.Averaging; }
      // A non-null value that does not implement IHsAdcAveragingSetup makes this cast throw
      // InvalidCastException.
      set { base.Averaging = (IHsAdcAveragingSetup) value; }
    }

    IHsAdcAutoAveragingScript IHsAdcScript.Auto
    {
      get { return (IHsAdcAutoAveragingScript) base.Auto; }
    }

    IHsAdcManualAveragingScript IHsAdcScript.Manual
    {
      get { return (IHsAdcManualAveragingScript) base.Manual; }
    }

    IHsAdcPlcAveragingScript IHsAdcScript.Plc
    {
      get { return (IHsAdcPlcAveragingScript) base.Plc; }
    }

    IHsAdcTimeAveragingScript IHsAdcScript.Time
    {
      // No time-averaging object exists, so callers through the interface always receive null.
      get { return null; }
    }

    // Applying settings, packing, unpacking
    public override object Clone() { return new HsAdcScript(this); }

    private string modeScript;
  }
}
