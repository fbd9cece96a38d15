using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods
{
    /// <summary>
    /// A condition checked on every sample of a data stream; when it fires, the stream ends after
    /// that sample.
    /// </summary>
    public interface IStopCondition
    {
        /// <summary>
        /// Clears the state and binds the condition to the data (the columns) of a new stream.
        /// </summary>
        void Reset(DatumDescriptorSet data);

        /// <summary>
        /// Takes one sample (one value per datum of the stream) and returns true when the
        /// condition fires on it.
        /// </summary>
        bool Check(IQualifiedDouble[] sample);
    }
}
