namespace Agilent.B1500.DataModels
{
    /// <summary>
    /// A named datum, such as a measured current; equal to any descriptor of the same name.
    /// </summary>
    public class DatumDescriptor : Descriptor, IDatumDescriptor
    {
        private readonly PhysicalUnit unit;

        // --- CONSTRUCTORS ---

        /// <summary>
        /// A datum without a unit (PhysicalUnit.None).
        /// </summary>
        public DatumDescriptor(string name)
            : this(name, PhysicalUnit.None)
        {
        }

        /// <summary>
        /// A null unit becomes PhysicalUnit.None.
        /// </summary>
        public DatumDescriptor(string name, PhysicalUnit unit)
            : base(name)
        {
            this.unit = unit ?? PhysicalUnit.None;
        }

        // --- PUBLISHED PROPERTIES ---

        public PhysicalUnit Unit
        {
            get { return unit; }
        }
    }
}
