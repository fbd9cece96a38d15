namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Raised when the SPGU channels of a channel definition do not share one mode.
    /// </summary>
    public class SpguModeInconsistencyException : ChannelDefinitionException
    {
        // --- CONSTRUCTORS ---

        public SpguModeInconsistencyException()
            : base("All SPGU channels must have the same mode.")
        {
        }
    }
}
