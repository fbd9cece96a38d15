/*
 * Represents ADC settings whose high-resolution and high-speed parts are script-capable objects,
 * which the public constructor creates as HrAdcScript and HsAdcScript. The explicit interface
 * properties and the public HrAdc property cast the base parts back to those types. Evaluate, Pack
 * and Unpack forward only to the high-resolution part, so high-speed settings take no part in
 * script evaluation or parameter packing here.
 */
using System;

using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
  public class AdcScript : AdcSetup, IAdcScript
  {
    // Constructing, cloning
    public AdcScript() : base(new NullSetupContext(), new HrAdcScript(), new HsAdcScript()) { }
    protected AdcScript( AdcScript x ) : base(x) { }

    // Object models
    IHsAdcScript IAdcScript.HsAdc
    {
      // The cast relies on the base holding the HsAdcScript that the public constructor supplies.
      get { return (IHsAdcScript) base.HsAdc; }
    }

    IHrAdcScript IAdcScript.HrAdc
    {
      get { return (IHrAdcScript) base.HrAdc; }
    }

    public new HrAdcScript HrAdc
    {
      get { return (HrAdcScript) base.HrAdc; }
    }

    // Applying settings, packing, unpacking
    public override object Clone() { return new AdcScript(this); }

    public void Evaluate( IScriptContext context )
    {
      Throw.ForNull(context);
      HrAdc.Evaluate(context);
    }

    public void Pack( IParameterPack package )
    {
      HrAdc.Pack(package);
    }

    public void Unpack( IParameterPack package )
    {
      HrAdc.Unpack(package);
    }
  }
}
