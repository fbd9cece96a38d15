using System;
using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface
{
    /// <summary>
    /// A unit of the instrument, named e.g. "SMU1", with a qualifier telling what kind of unit
    /// it is (null for a plain unit). Two descriptors are equal when they are of the same class
    /// and have the same name.
    /// </summary>
    public abstract class ResourceDescriptor : IResourceDescriptor, ICloneable
    {
        // --- PRIVATE FIELDS ---

        private readonly string name;
        private readonly object qualifier;

        // --- CONSTRUCTORS ---

        protected ResourceDescriptor(string name, object qualifier)
        {
            Throw.ForNull(name);
            this.name = name;
            this.qualifier = qualifier;
        }

        // --- PUBLISHED PROPERTIES ---

        public string Name
        {
            get { return name; }
        }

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

        public override bool Equals(object obj)
        {
            ResourceDescriptor x = obj as ResourceDescriptor;
            return x != null && x.GetType() == GetType() && x.name == name;
        }

        public override int GetHashCode()
        {
            return name.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }
    }
}
