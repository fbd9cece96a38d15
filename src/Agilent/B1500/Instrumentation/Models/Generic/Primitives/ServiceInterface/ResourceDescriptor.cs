using System;
using Agilent.B1500.DataModels;

namespace Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface
{
    /// <summary>
    /// A unit of the instrument, named e.g. "SMU1", with a qualifier telling what kind of unit
    /// it is (null for a plain unit). Equal to any descriptor of the same name.
    /// </summary>
    public abstract class ResourceDescriptor : Descriptor, IResourceDescriptor, ICloneable
    {
        // --- PRIVATE FIELDS ---

        private readonly object qualifier;

        // --- CONSTRUCTORS ---

        protected ResourceDescriptor(string name, object qualifier)
            : base(name)
        {
            this.qualifier = qualifier;
        }

        // --- PUBLISHED PROPERTIES ---

        public object Qualifier
        {
            get { return qualifier; }
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// A copy: same name and qualifier, and its own copy of any data name.
        /// </summary>
        public ResourceDescriptor Clone()
        {
            return (ResourceDescriptor)MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
