namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Raised when a VSU channel is neither in V nor in COMMON mode.
    /// </summary>
    public class VsuNotVOrCommonModeException : ChannelDefinitionException
    {
        // --- CONSTRUCTORS ---

        public VsuNotVOrCommonModeException(string unit)
            : base(string.Format("VSU channel {0} must be in V or COMMON mode.", unit))
        {
        }
    }
}
