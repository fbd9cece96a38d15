namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Script-capable converter settings: the high-speed and the high-resolution converter.
    /// </summary>
    public interface IAdcScript
    {
        // --- PUBLISHED PROPERTIES ---
        IHsAdcScript HsAdc { get; }
        IHrAdcScript HrAdc { get; }
    }
}
