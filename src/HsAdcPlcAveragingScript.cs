/*
 * Holds a high-speed ADC PLC-averaging coefficient and can keep script text beside the numeric
 * Coeff. Assigning Coeff clears the script, while setting CoeffScript leaves the number alone. The
 * class has no Evaluate, so nothing here converts the script to a number. The cloning constructor
 * carries the script text over.
 */
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
  public class HsAdcPlcAveragingScript : HsAdcPlcAveragingSetupStub, IHsAdcPlcAveragingScript
  {
    // Constructing, cloning
    public HsAdcPlcAveragingScript() { coeffScript = null; }
    protected HsAdcPlcAveragingScript( HsAdcPlcAveragingScript x ) : base(x) { coeffScript = x.coeffScript; }

    // Nonvolatile settings
    public override IQualifiedDouble Coeff
    {
      get
      {
        return base.Coeff;
      }
      set
      {
        base.Coeff = value;
        // A number assigned later always replaces any earlier script.
        coeffScript = null;
      }
    }

    public string CoeffScript
    {
      get { return coeffScript; }
      set { coeffScript = value; }
    }

    // Applying settings, packing, unpacking
    public override object Clone() { return new HsAdcPlcAveragingScript(this); }

    private string coeffScript;
  }
}
