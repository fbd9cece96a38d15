using System;

namespace Agilent.B1500.InterOpModels
{
    /// <summary>
    /// A marshal-by-reference object whose remote lease never expires.
    /// </summary>
    public abstract class AutoMarshalByRefObject : MarshalByRefObject
    {
        // --- PUBLISHED METHODS ---

        /// <summary>
        /// Null: the object lives as long as it is referenced.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
