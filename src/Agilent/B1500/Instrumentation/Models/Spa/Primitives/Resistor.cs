using Agilent.B1500.DataModels;

namespace Agilent.B1500.Instrumentation.Models.Spa.Primitives
{
    /// <summary>
    /// The series resistor of an SMU port: none, or 1 megaohm. The strings are the packed text.
    /// </summary>
    public class Resistor
    {
        // --- PUBLISHED FIELDS ---
        public static readonly IDescriptor None;
        public static readonly IDescriptor OneMegaohm;
        public static readonly IDescriptorSet Set;

        // --- CONSTRUCTORS ---
        static Resistor()
        {
            DescriptorSet set = new DescriptorSet();
            set.Add(None = new Descriptor("NONE"));
            set.Add(OneMegaohm = new Descriptor("1MOHM"));
            Set = set;
        }

        // --- PUBLISHED METHODS ---
        /// <summary>
        /// Exact match on the string form; null when nothing matches.
        /// </summary>
        public static IDescriptor FindInSet(string value)
        {
            for (int i = 0; i < Set.Count; i++)
            {
                if (Set[i].ToString() == value) return Set[i];
            }
            return null;
        }
    }
}
