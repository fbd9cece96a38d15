namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The voltage pulse bias of one SPGU channel in a script setup.
    /// </summary>
    public interface ISpguVPulseBiasScript
    {
    }
}
