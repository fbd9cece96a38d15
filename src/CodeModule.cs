/*
 * Subclass of the primitive-test CodeModule that adds only a public parameterless constructor.
 */
using Agilent.B1500.Test.Methods;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
  public class CodeModule : Agilent.B1500.Test.Methods.PrimitiveTest.CodeModule
  {
    public CodeModule() { }
  }
}
