namespace Agilent.B1500.DataModels
{
    /// <summary>
    /// The physical unit of a datum; the data of the functions carry none, so None (with the
    /// empty symbol) is the only unit.
    /// </summary>
    public class PhysicalUnit
    {
        public static readonly PhysicalUnit None = new PhysicalUnit();

        // --- CONSTRUCTORS ---

        private PhysicalUnit()
        {
        }
    }
}
