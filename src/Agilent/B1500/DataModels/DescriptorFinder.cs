namespace Agilent.B1500.DataModels
{
    /// <summary>
    /// Finds a descriptor of a set by its exact name.
    /// </summary>
    public static class DescriptorFinder
    {
        // --- PUBLISHED METHODS ---

        /// <summary>
        /// The first descriptor of the set whose name equals the given name (case-sensitive), or
        /// null; a null name or set gives null.
        /// </summary>
        public static IDescriptor Find(string name, IDescriptorSet set)
        {
            if (name == null || set == null)
            {
                return null;
            }
            foreach (IDescriptor descriptor in set)
            {
                if (descriptor.Name == name)
                {
                    return descriptor;
                }
            }
            return null;
        }
    }
}
