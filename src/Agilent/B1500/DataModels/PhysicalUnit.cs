namespace Agilent.B1500.DataModels
{
    /// <summary>
    /// The physical unit of a datum, known by its symbol (None has the empty symbol).
    /// </summary>
    public class PhysicalUnit
    {
        public static readonly PhysicalUnit None = new PhysicalUnit(string.Empty);
        public static readonly PhysicalUnit Volt = new PhysicalUnit("V");
        public static readonly PhysicalUnit Ampere = new PhysicalUnit("A");
        public static readonly PhysicalUnit Second = new PhysicalUnit("s");

        private readonly string symbol;

        // --- CONSTRUCTORS ---

        public PhysicalUnit(string symbol)
        {
            this.symbol = symbol ?? string.Empty;
        }

        // --- PUBLISHED PROPERTIES ---

        public string Symbol
        {
            get { return symbol; }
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
