namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// The pulse output of one SPGU channel, with scriptable pulse type and source.
    /// </summary>
    public interface ISpguPulseScript
    {
        ISpguPulseSourceScript Primary { get; }
        ISpguPulseSourceScript Secondary { get; }
        ISpguPulseSwitchScript PulseSwitch { get; }
    }
}
