namespace Agilent.B1500.Test.Methods.PrimitiveTest
{
    /// <summary>
    /// Base of the code module of a primitive test function module.
    /// </summary>
    public class CodeModule
    {
        // --- CONSTRUCTORS ---

        public CodeModule()
        {
        }
    }
}
