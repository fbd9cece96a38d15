using System;

namespace Agilent.B1500.Test.Methods.PrimitiveTest
{
    /// <summary>
    /// Ties a test setup to the profile of its test type.
    /// </summary>
    public abstract class PrimitiveTestSetupProfile : ICloneable
    {
        private readonly PrimitiveTestProfile testProfile;


        // --- CONSTRUCTORS ---

        protected PrimitiveTestSetupProfile(PrimitiveTestProfile testProfile)
        {
            Throw.ForNull(testProfile);
            this.testProfile = testProfile;
        }


        /// <summary>
        /// The copy shares the test profile, which holds no state.
        /// </summary>
        protected PrimitiveTestSetupProfile(PrimitiveTestSetupProfile x)
        {
            Throw.ForNull(x);
            this.testProfile = x.testProfile;
        }


        // --- PUBLISHED PROPERTIES ---

        public PrimitiveTestProfile TestProfile
        {
            get { return testProfile; }
        }


        // --- PUBLISHED METHODS ---

        public abstract object Clone();
    }
}
