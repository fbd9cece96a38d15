using System.Collections;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface
{
    /// <summary>
    /// Labels of the resources (units) that a test uses, one label per unit, in the order the
    /// units were first added; the test scheduler shows them.
    /// </summary>
    public class ResourceLabelTable
    {
        // --- FIELDS ---

        private readonly ArrayList units = new ArrayList();
        private readonly ArrayList labels = new ArrayList();

        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// Number of labelled units.
        /// </summary>
        public int Count
        {
            get { return units.Count; }
        }

        /// <summary>
        /// Label of the given unit, or null when the unit has no label.
        /// </summary>
        public string this[ResourceDescriptor unit]
        {
            get
            {
                int index = units.IndexOf(unit);
                return index < 0 ? null : (string) labels[index];
            }
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// Labels the unit; a unit that already has a label gets the new one.
        /// </summary>
        public void Add(ResourceDescriptor unit, string label)
        {
            Throw.ForNull(unit);
            int index = units.IndexOf(unit);
            if (index < 0)
            {
                units.Add(unit);
                labels.Add(label);
            }
            else
                labels[index] = label;
        }
    }
}
