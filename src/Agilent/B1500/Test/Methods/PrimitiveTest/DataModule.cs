namespace Agilent.B1500.Test.Methods.PrimitiveTest
{
    /// <summary>
    /// Base of the data module of a primitive test function module.
    /// </summary>
    public class DataModule
    {
        // --- CONSTRUCTORS ---

        public DataModule()
        {
        }
    }
}
