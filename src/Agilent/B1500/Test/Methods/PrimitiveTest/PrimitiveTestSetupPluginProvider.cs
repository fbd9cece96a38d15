using System;

using Agilent.B1500.Test.Methods.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest
{
    /// <summary>
    /// Creates the test setup plug-ins of one test type and recognises them.
    /// </summary>
    public abstract class PrimitiveTestSetupPluginProvider : ICloneable
    {
        // --- CONSTRUCTORS ---

        protected PrimitiveTestSetupPluginProvider()
        {
        }


        protected PrimitiveTestSetupPluginProvider(PrimitiveTestSetupPluginProvider x)
        {
            Throw.ForNull(x);
        }


        // --- PUBLISHED PROPERTIES ---

        public TestProfile TestProfile
        {
            get { return GetTestProfile(); }
        }


        // --- PUBLISHED METHODS ---

        public abstract object Clone();

        public abstract ITestSetupPlugin CreateTestSetupPlugin();

        /// <summary>
        /// True when the plug-in holds a setup of this provider's test type.
        /// </summary>
        public abstract bool CanCreate(ITestSetupPlugin plugin);


        // --- PROTECTED METHODS ---

        protected abstract TestProfile GetTestProfile();
    }
}
