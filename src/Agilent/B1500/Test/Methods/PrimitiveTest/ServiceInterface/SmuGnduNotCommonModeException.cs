namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Raised when a GNDU channel is not in COMMON mode.
    /// </summary>
    public class SmuGnduNotCommonModeException : ChannelDefinitionException
    {
        // --- CONSTRUCTORS ---

        public SmuGnduNotCommonModeException()
            : base("A GNDU channel must be in COMMON mode.")
        {
        }
    }
}
