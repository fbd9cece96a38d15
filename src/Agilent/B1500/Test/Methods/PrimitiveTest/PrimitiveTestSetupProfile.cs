using System;

namespace Agilent.B1500.Test.Methods.PrimitiveTest
{
    /// <summary>
    /// Base of the setup profiles, each made for the profile of its test type.
    /// </summary>
    public abstract class PrimitiveTestSetupProfile : ICloneable
    {
        // --- CONSTRUCTORS ---

        protected PrimitiveTestSetupProfile(PrimitiveTestProfile testProfile)
        {
            Throw.ForNull(testProfile);
        }


        protected PrimitiveTestSetupProfile(PrimitiveTestSetupProfile x)
        {
            Throw.ForNull(x);
        }


        // --- PUBLISHED METHODS ---

        public abstract object Clone();
    }
}
