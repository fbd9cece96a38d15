namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Integration-time setting whose coefficient may be a script.
    /// </summary>
    public interface IHrAdcIntegTimeScript
    {
        // --- PUBLISHED PROPERTIES ---
        string CoeffScript { get; set; }
    }
}
