using System;
using System.Text.RegularExpressions;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface
{
    /// <summary>
    /// An SPGU: "SPGU1", "SPGU2" ...; or a virtual SPGU (a placeholder, or a unit given by a
    /// script) with an IVirtualSpguQualifier. It has a voltage data name only, VPn by default
    /// (a null name is kept as the empty name).
    /// </summary>
    public class SpguDescriptor : ResourceDescriptor
    {
        // --- PRIVATE FIELDS ---

        private static readonly Regex pattern = new Regex(@"^SPGU([1-9][0-9]*)$");

        private string vName;

        // --- CONSTRUCTORS ---

        private SpguDescriptor(string name, object qualifier, string vName)
            : base(name, qualifier)
        {
            VName = vName;
        }

        // --- PUBLISHED PROPERTIES ---

        public string VName
        {
            get { return vName; }
            set { vName = value == null ? string.Empty : value; }
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// The unit of the given name ("SPGU1" ...; case and surrounding blanks ignored); throws
        /// ArgumentException for any other text, ArgumentNullException for null.
        /// </summary>
        public static SpguDescriptor Parse(string text)
        {
            if (text == null)
                throw new ArgumentNullException();
            string name = text.Trim().ToUpperInvariant();
            Match match = pattern.Match(name);
            if (!match.Success)
                throw new ArgumentException(string.Format("{0} is no SPGU name.", text));
            return new SpguDescriptor(name, null, "VP" + match.Groups[1].Value);
        }

        /// <summary>
        /// A virtual SPGU without number ("SPGU", data name VP), a placeholder.
        /// </summary>
        public static SpguDescriptor CreateVirtual()
        {
            return new SpguDescriptor("SPGU", new VirtualQualifier(), "VP");
        }

        /// <summary>
        /// A virtual SPGU<paramref name="number"/> (data name VP<paramref name="number"/>); it
        /// equals the SPGU of the same name. A number below 1 gives the virtual SPGU without
        /// number.
        /// </summary>
        public static SpguDescriptor CreateVirtual(int number)
        {
            if (number < 1)
                return CreateVirtual();
            return new SpguDescriptor("SPGU" + number, new VirtualQualifier(), "VP" + number);
        }

        /// <summary>
        /// A virtual SPGU named by a unit script, with the data name of the given unit.
        /// </summary>
        public static SpguDescriptor CreateVirtual(SpguDescriptor unit, string script)
        {
            Throw.ForNull(unit);
            Throw.ForNull(script);
            return new SpguDescriptor(script, new VirtualQualifier(), unit.VName);
        }

        /// <summary>
        /// A copy with its own data name.
        /// </summary>
        public new SpguDescriptor Clone()
        {
            return (SpguDescriptor)base.Clone();
        }

        // --- NESTED TYPES ---

        private class VirtualQualifier : IVirtualSpguQualifier
        {
        }
    }
}
