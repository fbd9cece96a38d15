using Agilent.B1500.Test.Methods.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The profile of a primitive test type.
    /// </summary>
    public interface IPrimitiveTestProfile : ITestProfile
    {
    }
}
