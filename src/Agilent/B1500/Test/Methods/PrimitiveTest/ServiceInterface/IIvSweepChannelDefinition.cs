namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The channels (rows of unit, names, mode and function) of an I/V sweep setup.
    /// </summary>
    public interface IIvSweepChannelDefinition
    {
        /// <summary>
        /// Number of channels.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Channel at the given row.
        /// </summary>
        IIvSweepChannelAssignment this[int index] { get; }
    }
}
