using System;

namespace Agilent.B1500.Test.Methods.PrimitiveTest
{
    /// <summary>
    /// Creates the setups of one test type, new or imported from a package.
    /// </summary>
    public abstract class PrimitiveTestProvider : ICloneable
    {
        private readonly PrimitiveTestProfile profile;


        // --- CONSTRUCTORS ---

        protected PrimitiveTestProvider(PrimitiveTestProfile profile)
        {
            Throw.ForNull(profile);
            this.profile = profile;
        }


        // --- PUBLISHED PROPERTIES ---

        public PrimitiveTestProfile Profile
        {
            get { return profile; }
        }


        // --- PUBLISHED METHODS ---

        public abstract object Clone();

        /// <summary>
        /// Creates a new setup from the configured instrument.
        /// </summary>
        public abstract PrimitiveTestSetup CreateSetup();

        /// <summary>
        /// Creates a setup imported from the package, or returns null when the package belongs to
        /// another test type.
        /// </summary>
        public abstract PrimitiveTestSetup CreateSetup(Agilent.B1500.Transport.PrimitiveTestSetup package);
    }
}
