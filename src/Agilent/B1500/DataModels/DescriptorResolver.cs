using System;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.DataModels
{
    /// <summary>
    /// Turns the text of a script result into one of the descriptors of a set.
    /// </summary>
    public static class DescriptorResolver
    {
        // --- PUBLISHED METHODS ---

        /// <summary>
        /// The descriptor of the set named by the text: the exact name first, else the only one
        /// whose name matches ignoring case and surrounding blanks. Otherwise (also for a null
        /// text) throws UnresolvedDescriptorException carrying the text.
        /// </summary>
        public static IDescriptor Resolve(string text, IDescriptorSet set)
        {
            Throw.ForNull(set);
            IDescriptor found = DescriptorFinder.Find(text, set);
            if (found != null)
            {
                return found;
            }
            if (text != null)
            {
                string trimmed = text.Trim();
                foreach (IDescriptor descriptor in set)
                {
                    if (string.Equals(descriptor.Name, trimmed, StringComparison.OrdinalIgnoreCase))
                    {
                        if (found != null)
                        {
                            throw new UnresolvedDescriptorException(text);
                        }
                        found = descriptor;
                    }
                }
            }
            if (found == null)
            {
                throw new UnresolvedDescriptorException(text);
            }
            return found;
        }
    }
}
