namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The SPGU run control of a script setup: its run modes.
    /// </summary>
    public interface ISpguRunControlScript
    {
        ISpguContinuousRunModeScript Continuous { get; }
        ISpguBurstRunModeScript Burst { get; }
        ISpguDurationRunModeScript Duration { get; }
    }
}
