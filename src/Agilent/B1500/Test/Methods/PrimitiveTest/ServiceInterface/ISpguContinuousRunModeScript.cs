namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The SPGU continuous run mode of a script setup.
    /// </summary>
    public interface ISpguContinuousRunModeScript
    {
    }
}
