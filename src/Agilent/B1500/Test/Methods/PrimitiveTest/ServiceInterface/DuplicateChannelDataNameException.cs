namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Raised when a data name (I name or V name) of a channel is used twice.
    /// </summary>
    public class DuplicateChannelDataNameException : ChannelDefinitionException
    {
        // --- CONSTRUCTORS ---

        public DuplicateChannelDataNameException(string name)
            : base(string.Format("Data name {0} is used more than once.", name))
        {
        }
    }
}
