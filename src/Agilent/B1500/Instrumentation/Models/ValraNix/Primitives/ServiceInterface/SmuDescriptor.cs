using System;
using System.Text.RegularExpressions;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface
{
    /// <summary>
    /// An SMU: "SMU1", "SMU2" ...; also a VSU ("VSU1" ...), a VMU ("VMU1" ...) or the GNDU
    /// ("GNDU"), told apart by the qualifier; or a virtual SMU (a placeholder, or a unit given by
    /// a script) with an IVirtualSmuQualifier. Default data names: SMUn In/Vn, VSUn IVSn/VSn,
    /// VMUn IVMn/VMn, GNDU IG/VG.
    /// </summary>
    public class SmuDescriptor : SpaSmuDescriptor
    {
        // --- PRIVATE FIELDS ---

        private static readonly Regex pattern = new Regex(@"^(SMU|VSU|VMU)([1-9][0-9]*)$|^GNDU$");

        // --- CONSTRUCTORS ---

        private SmuDescriptor(string name, object qualifier, string iName, string vName)
            : base(name, qualifier, iName, vName)
        {
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// The unit of the given name ("SMU1", "VSU1", "VMU1", "GNDU"; case and surrounding
        /// blanks ignored); throws ArgumentException for any other text, ArgumentNullException
        /// for null.
        /// </summary>
        public static SmuDescriptor Parse(string text)
        {
            if (text == null)
                throw new ArgumentNullException();
            string name = text.Trim().ToUpperInvariant();
            Match match = pattern.Match(name);
            if (!match.Success)
                throw new ArgumentException(string.Format("{0} is no SMU name.", text));
            if (name == "GNDU")
                return new SmuDescriptor(name, new GnduQualifier(), "IG", "VG");
            string number = match.Groups[2].Value;
            switch (match.Groups[1].Value)
            {
                case "VSU":
                    return new SmuDescriptor(name, new VsuQualifier(), "IVS" + number, "VS" + number);
                case "VMU":
                    return new SmuDescriptor(name, new VmuQualifier(), "IVM" + number, "VM" + number);
                default:
                    return new SmuDescriptor(name, null, "I" + number, "V" + number);
            }
        }

        /// <summary>
        /// A virtual SMU without number ("SMU", data names I and V), a placeholder.
        /// </summary>
        public static SmuDescriptor CreateVirtual()
        {
            return new SmuDescriptor("SMU", new VirtualQualifier(), "I", "V");
        }

        /// <summary>
        /// A virtual SMU<paramref name="number"/> (data names I<paramref name="number"/> and
        /// V<paramref name="number"/>), e.g. SMU1 when no SMU is installed; it equals the SMU
        /// of the same name. A number below 1 gives the virtual SMU without number.
        /// </summary>
        public static SmuDescriptor CreateVirtual(int number)
        {
            if (number < 1)
                return CreateVirtual();
            return new SmuDescriptor("SMU" + number, new VirtualQualifier(), "I" + number, "V" + number);
        }

        /// <summary>
        /// A virtual SMU named by the given text (e.g. a unit name that no longer parses).
        /// </summary>
        public static SmuDescriptor CreateVirtual(string name)
        {
            Throw.ForNull(name);
            return new SmuDescriptor(name, new VirtualQualifier(), "I", "V");
        }

        /// <summary>
        /// A virtual SMU named by a unit script, with the data names of the given unit.
        /// </summary>
        public static SmuDescriptor CreateVirtual(SmuDescriptor unit, string script)
        {
            Throw.ForNull(unit);
            Throw.ForNull(script);
            return new SmuDescriptor(script, new VirtualQualifier(), unit.IName, unit.VName);
        }

        /// <summary>
        /// A copy with its own data names.
        /// </summary>
        public new SmuDescriptor Clone()
        {
            return (SmuDescriptor)base.Clone();
        }

        // --- NESTED TYPES ---

        private class VirtualQualifier : IVirtualSmuQualifier
        {
        }
    }
}
