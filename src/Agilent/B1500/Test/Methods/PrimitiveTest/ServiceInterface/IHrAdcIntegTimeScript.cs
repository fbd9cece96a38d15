namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Integration-time setting whose coefficient may be a script, resolved by Evaluate.
    /// </summary>
    public interface IHrAdcIntegTimeScript : IScript
    {
        // --- PUBLISHED PROPERTIES ---
        string CoeffScript { get; set; }
    }
}
