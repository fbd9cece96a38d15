using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Transport.ServiceInterface
{
    /// <summary>
    /// Measured samples of a data stream: Data names the columns, DataSamples holds one row per
    /// sample with one value per datum.
    /// </summary>
    public class TestDataChunk
    {
        private readonly DatumDescriptorSet data;
        private readonly IQualifiedDouble[][] dataSamples;


        // --- CONSTRUCTORS ---

        public TestDataChunk(DatumDescriptorSet data, IQualifiedDouble[][] dataSamples)
        {
            Throw.ForNullArgs(data, dataSamples);
            this.data = data;
            this.dataSamples = dataSamples;
        }


        // --- PUBLISHED PROPERTIES ---

        public DatumDescriptorSet Data
        {
            get { return data; }
        }


        /// <summary>
        /// DataSamples[sample][datum].
        /// </summary>
        public IQualifiedDouble[][] DataSamples
        {
            get { return dataSamples; }
        }
    }
}
