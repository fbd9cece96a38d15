namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Raised when a channel definition holds no SMU channel.
    /// </summary>
    public class NoSmuAssignedException : ChannelDefinitionException
    {
        // --- CONSTRUCTORS ---

        public NoSmuAssignedException()
            : base("No SMU channel is assigned.")
        {
        }
    }
}
