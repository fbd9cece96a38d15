namespace Agilent.B1500.DataModels
{
    /// <summary>
    /// A named option. Two descriptors are equal when their names are equal (case-sensitive).
    /// </summary>
    public class Descriptor : IDescriptor
    {
        private readonly string name;

        // --- CONSTRUCTORS ---

        /// <summary>
        /// A descriptor with the empty name.
        /// </summary>
        public Descriptor()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// A null name becomes the empty name.
        /// </summary>
        public Descriptor(string name)
        {
            this.name = name ?? string.Empty;
        }

        // --- PUBLISHED PROPERTIES ---

        public virtual string Name
        {
            get { return name; }
        }

        // --- PUBLISHED METHODS ---

        public override bool Equals(object obj)
        {
            IDescriptor other = obj as IDescriptor;
            return other != null && string.Equals(Name, other.Name);
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
