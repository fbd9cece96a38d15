namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The port of one SPGU channel, an SPGU or a script.
    /// </summary>
    public interface ISpguPortScript : IChannelUnitPortScript, IScript, Agilent.B1500.Transport.IInteroperableTranslatablePackableItem
    {
    }
}
