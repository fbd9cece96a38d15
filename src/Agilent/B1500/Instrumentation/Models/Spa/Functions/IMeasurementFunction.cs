using Agilent.B1500.DataModels;

namespace Agilent.B1500.Instrumentation.Models.Spa.Functions
{
    /// <summary>
    /// A measurement function as a test setup sees it: the data it measures.
    /// </summary>
    public interface IMeasurementFunction
    {
        // --- PUBLISHED METHODS ---

        /// <summary>
        /// The names of the data the function measures, in the order of the run's data stream
        /// (a new set on each call).
        /// </summary>
        DatumDescriptorSet CollectData();
    }
}
