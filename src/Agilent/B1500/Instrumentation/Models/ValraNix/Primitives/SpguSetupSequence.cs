using System.Collections.Generic;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// An ordered list of per-SPGU setups, one per SPGU channel; Align keeps it in the order of the
    /// SPGU bias channels, creating the missing setups through Create.
    /// </summary>
    public abstract class SpguSetupSequence<T> where T : Setup
    {
        // --- FIELDS ---

        private readonly List<T> items;

        // --- CONSTRUCTORS ---

        protected SpguSetupSequence()
        {
            items = new List<T>();
        }

        protected SpguSetupSequence(T[] setups)
        {
            Throw.ForNullItem(setups);
            items = new List<T>(setups);
        }

        /// <summary>
        /// Copies the sequence with a clone of every setup.
        /// </summary>
        protected SpguSetupSequence(SpguSetupSequence<T> x)
        {
            Throw.ForNull(x);
            items = new List<T>();
            foreach (T item in x.items)
            {
                items.Add((T)item.Clone());
            }
        }

        // --- PUBLISHED PROPERTIES ---

        public int Count
        {
            get { return items.Count; }
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        // --- PUBLISHED METHODS ---

        public abstract object Clone();

        /// <summary>
        /// The position of the setup of the given SPGU, or -1.
        /// </summary>
        public int IndexOf(SpguDescriptor spguDscr)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (UnitOf(items[i]).Equals(spguDscr))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Removes the given setup; false when it is not in the sequence.
        /// </summary>
        public bool Remove(T setup)
        {
            return items.Remove(setup);
        }

        /// <summary>
        /// Makes the sequence hold one setup for each given SPGU, in the given order: the setup
        /// already held for an SPGU is kept, a new one is created for the others, and the setups of
        /// SPGUs not given are dropped.
        /// </summary>
        public void Align(ISetupContext context, SpguDescriptor[] units)
        {
            Throw.ForNull(context);
            Throw.ForNullItem(units);
            List<T> aligned = new List<T>();
            foreach (SpguDescriptor unit in units)
            {
                int index = IndexOf(unit);
                aligned.Add(index < 0 ? Create(context, unit) : items[index]);
            }
            items.Clear();
            items.AddRange(aligned);
        }

        // --- PROTECTED METHODS ---

        /// <summary>
        /// Creates the setup of one SPGU.
        /// </summary>
        protected abstract T Create(ISetupContext context, SpguDescriptor spguDscr);

        /// <summary>
        /// The SPGU of a setup in the sequence.
        /// </summary>
        protected abstract SpguDescriptor UnitOf(T setup);
    }
}
