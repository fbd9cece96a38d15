namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The pulse switch of an SPGU channel (not supported).
    /// </summary>
    public interface ISpguPulseSwitchScript
    {
    }
}
