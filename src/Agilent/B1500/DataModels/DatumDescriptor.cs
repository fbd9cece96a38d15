namespace Agilent.B1500.DataModels
{
    /// <summary>
    /// A named datum, such as a measured current; equal to any descriptor of the same name.
    /// </summary>
    public class DatumDescriptor : Descriptor, IDatumDescriptor
    {
        // --- CONSTRUCTORS ---

        public DatumDescriptor(string name)
            : base(name)
        {
        }

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// The data of the functions carry no unit: PhysicalUnit.None.
        /// </summary>
        public PhysicalUnit Unit
        {
            get { return PhysicalUnit.None; }
        }
    }
}
