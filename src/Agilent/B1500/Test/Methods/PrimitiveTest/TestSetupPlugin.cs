using Agilent.B1500.Test.Methods.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest
{
    /// <summary>
    /// Wraps a test setup as a plug-in for the host.
    /// </summary>
    public class TestSetupPlugin : ITestSetupPlugin
    {
        private readonly PrimitiveTestSetup testSetup;


        // --- CONSTRUCTORS ---

        public TestSetupPlugin(PrimitiveTestSetup testSetup)
        {
            Throw.ForNull(testSetup);
            this.testSetup = testSetup;
        }


        // --- PUBLISHED PROPERTIES ---

        public PrimitiveTestSetup TestSetup
        {
            get { return testSetup; }
        }
    }
}
