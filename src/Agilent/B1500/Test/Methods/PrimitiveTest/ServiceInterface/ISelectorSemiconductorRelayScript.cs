namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The selector semiconductor relays of a script measurement function.
    /// </summary>
    public interface ISelectorSemiconductorRelayScript
    {
    }
}
