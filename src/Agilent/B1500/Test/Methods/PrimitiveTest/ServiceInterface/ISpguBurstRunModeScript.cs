namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The SPGU burst run mode whose pulse count may be a script.
    /// </summary>
    public interface ISpguBurstRunModeScript : IScript
    {
    }
}
