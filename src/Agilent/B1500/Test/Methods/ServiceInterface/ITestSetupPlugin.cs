namespace Agilent.B1500.Test.Methods.ServiceInterface
{
    /// <summary>
    /// A test setup handed to the host as a plug-in.
    /// </summary>
    public interface ITestSetupPlugin
    {
        Agilent.B1500.Test.Methods.PrimitiveTest.PrimitiveTestSetup TestSetup { get; }
    }
}
