using Agilent.B1500.DataModels;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics
{
    /// <summary>
    /// An on/off setting: ON or OFF.
    /// </summary>
    public class Switch : Descriptor
    {
        // --- PUBLISHED FIELDS ---

        public static readonly Switch On = new Switch("ON");
        public static readonly Switch Off = new Switch("OFF");

        public static readonly IDescriptorSet Set = new DescriptorSet(new IDescriptor[] { On, Off });

        // --- CONSTRUCTORS ---

        private Switch(string name)
            : base(name)
        {
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// The switch named by the text (exact match), or null.
        /// </summary>
        public static Switch FindInSet(string text)
        {
            if (text == On.Name)
                return On;
            if (text == Off.Name)
                return Off;
            return null;
        }
    }
}
