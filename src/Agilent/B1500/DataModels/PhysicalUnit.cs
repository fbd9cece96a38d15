namespace Agilent.B1500.DataModels
{
    /// <summary>
    /// The physical unit of a datum, known by its symbol (None has the empty symbol).
    /// </summary>
    public class PhysicalUnit
    {
        public static readonly PhysicalUnit None = new PhysicalUnit(string.Empty);

        private readonly string symbol;

        // --- CONSTRUCTORS ---

        private PhysicalUnit(string symbol)
        {
            this.symbol = symbol ?? string.Empty;
        }

        // --- PUBLISHED METHODS ---

        public override bool Equals(object obj)
        {
            PhysicalUnit other = obj as PhysicalUnit;
            return other != null && other.symbol == symbol;
        }

        public override int GetHashCode()
        {
            return symbol.GetHashCode();
        }

        public override string ToString()
        {
            return symbol;
        }
    }
}
