using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods
{
    /// <summary>
    /// Fires when the value of one datum of the sample is NaN. A datum that the stream does not
    /// carry never fires.
    /// </summary>
    public class NanStopCondition : DatumStopCondition
    {
        // --- CONSTRUCTORS ---

        public NanStopCondition(IDatumDescriptor datum)
            : base(datum, double.IsNaN)
        {
        }
    }
}
