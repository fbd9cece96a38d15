namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The channels (rows of unit, names and mode) of an I/V-t sampling setup.
    /// </summary>
    public interface IIvtSamplingChannelDefinition
    {
        /// <summary>
        /// Number of channels.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Channel at the given row.
        /// </summary>
        IIvtSamplingChannelAssignment this[int index] { get; }
    }
}
