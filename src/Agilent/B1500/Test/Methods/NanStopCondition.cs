using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Test.Methods
{
    /// <summary>
    /// Fires when the value of one datum of the sample is NaN. A datum that the stream does not
    /// carry never fires.
    /// </summary>
    public class NanStopCondition : IStopCondition
    {
        private readonly string datumName;
        private int index = -1;


        // --- CONSTRUCTORS ---

        public NanStopCondition(IDatumDescriptor datum)
        {
            Throw.ForNull(datum);
            this.datumName = datum.Name;
        }


        // --- PUBLISHED METHODS ---

        public void Reset(DatumDescriptorSet data)
        {
            index = DatumStopCondition.IndexOfName(data, datumName);
        }


        public bool Check(IQualifiedDouble[] sample)
        {
            if (index < 0 || sample == null || index >= sample.Length || sample[index] == null)
            {
                return false;
            }
            return double.IsNaN(sample[index].Value);
        }
    }
}
