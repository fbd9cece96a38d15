namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Raised when the synchronous sweep channel does not force the same quantity (I or V) as the primary sweep channel.
    /// </summary>
    public class SyncSweepModeException : ChannelDefinitionException
    {
        // --- CONSTRUCTORS ---

        public SyncSweepModeException()
            : base("The synchronous sweep channel must have the same output mode (I or V) as the primary sweep channel.")
        {
        }
    }
}
