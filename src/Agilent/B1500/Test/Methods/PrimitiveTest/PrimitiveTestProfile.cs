using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest
{
    /// <summary>
    /// Base of the profiles of the primitive test types.
    /// </summary>
    public abstract class PrimitiveTestProfile : TestProfile, IPrimitiveTestProfile
    {
        // --- CONSTRUCTORS ---

        protected PrimitiveTestProfile()
        {
        }
    }
}
