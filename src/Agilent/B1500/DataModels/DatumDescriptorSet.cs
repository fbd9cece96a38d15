namespace Agilent.B1500.DataModels
{
    /// <summary>
    /// An ordered set of datum descriptors, such as the data names of a measurement.
    /// </summary>
    public class DatumDescriptorSet : DescriptorSet
    {
        // --- PUBLISHED PROPERTIES ---

        public new DatumDescriptor this[int index]
        {
            get { return (DatumDescriptor)base[index]; }
        }

        // --- PUBLISHED METHODS ---

        public void Add(DatumDescriptor descriptor)
        {
            base.Add(descriptor);
        }
    }
}
