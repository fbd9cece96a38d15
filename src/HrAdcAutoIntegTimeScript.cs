/*
 * Lets the high-resolution auto integration-time coefficient be given either as a number or as
 * script text. Assigning Coeff through this class clears the script, while setting CoeffScript
 * leaves the stored number in place until Evaluate runs. Evaluate converts the script into a
 * number through the context and then calls CommitSetting.
 */
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
  public class HrAdcAutoIntegTimeScript : HrAdcAutoIntegTimeSetup, IHrAdcAutoIntegTimeScript
  {
    // Constructing, cloning
    public HrAdcAutoIntegTimeScript() { coeffScript = null; }
    protected HrAdcAutoIntegTimeScript( HrAdcAutoIntegTimeScript x ) : base(x) { coeffScript = x.coeffScript; }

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
        // Clearing here stops an older script from overwriting a newly set number on the next
        // Evaluate.
        coeffScript = null;
      }
    }

    public string CoeffScript
    {
      get { return coeffScript; }
      set { coeffScript = value; }
    }

    // Applying settings, packing, unpacking
    public override object Clone() { return new HrAdcAutoIntegTimeScript(this); }

    public void Evaluate( IScriptContext context )
    {
      Throw.ForNull(context);
      EvaluateCoeffScript(context);
      // CommitSetting runs after the script is applied, so it sees the evaluated coefficient.
      CommitSetting();
    }

    private void EvaluateCoeffScript( IScriptContext context )
    {
      if ( coeffScript == null ) { return; }
      // Writes through base.Coeff rather than Coeff, so the script is kept and evaluated again on
      // every later call. A null script leaves the numeric value as it is.
      try { base.Coeff = context.EvaluateAsNumeric(coeffScript); }
      catch ( NonNumericScriptException )                                 // "Adc.HighResolution.Coeff" must be any number.
      {
        throw;
      }
    }

    private string coeffScript;
  }
}
