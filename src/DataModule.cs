/*
 * Subclass of the primitive-test DataModule that adds only a public parameterless constructor.
 */
using Agilent.B1500.Test.Methods;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
  public class DataModule : Agilent.B1500.Test.Methods.PrimitiveTest.DataModule
  {
    public DataModule() { }
  }
}
