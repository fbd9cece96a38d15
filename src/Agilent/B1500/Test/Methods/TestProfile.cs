using System.Drawing;

using Agilent.B1500.Test.Methods.ServiceInterface;

namespace Agilent.B1500.Test.Methods
{
    /// <summary>
    /// Base of the test profiles; the name, description and icon come from the subclass.
    /// </summary>
    public abstract class TestProfile : ITestProfile
    {
        // --- PUBLISHED PROPERTIES ---

        public string Name
        {
            get { return GetName(); }
        }


        public string Description
        {
            get { return GetDescription(); }
        }


        /// <summary>
        /// A new image on every read.
        /// </summary>
        public Image Icon
        {
            get { return GetIcon(); }
        }


        // --- PROTECTED METHODS ---

        protected abstract string GetName();

        protected abstract string GetDescription();

        protected abstract Image GetIcon();
    }
}
