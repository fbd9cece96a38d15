using System;

namespace Agilent.B1500.ObjectModels
{
    /// <summary>
    /// A mutable object that can be copied; subclasses with reference fields override Clone to
    /// copy deeply.
    /// </summary>
    public abstract class VolatileObject : ICloneable
    {
        // --- PUBLISHED METHODS ---

        /// <summary>
        /// A member-wise copy.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }
    }
}
