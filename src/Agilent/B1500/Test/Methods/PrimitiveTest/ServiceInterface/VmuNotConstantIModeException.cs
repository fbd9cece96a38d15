namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Raised when a VMU channel is not a constant channel in I mode.
    /// </summary>
    public class VmuNotConstantIModeException : ChannelDefinitionException
    {
        // --- CONSTRUCTORS ---

        public VmuNotConstantIModeException(string unit)
            : base(string.Format("VMU channel {0} must be a constant channel in I mode.", unit))
        {
        }
    }
}
