namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Raised when two channels of a channel definition are assigned to the same unit.
    /// </summary>
    public class DuplicateChannelUnitException : ChannelDefinitionException
    {
        // --- CONSTRUCTORS ---

        public DuplicateChannelUnitException(string unitName)
            : base(string.Format("Unit {0} is assigned to more than one channel.", unitName))
        {
        }
    }
}
