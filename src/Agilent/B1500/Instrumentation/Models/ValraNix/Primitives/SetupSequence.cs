using System;
using System.Collections;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// The base of the setup sequences: an ordered list of per-unit setups. A subclass says how
    /// an entry is made for a unit and which unit an entry is for; the sequence finds, adds,
    /// inserts, moves and removes entries.
    /// </summary>
    public abstract class SetupSequence : Setup
    {
        // --- PRIVATE FIELDS ---

        private readonly ArrayList entries;

        // --- CONSTRUCTORS ---

        protected SetupSequence(ISetupContext context)
            : base(context)
        {
            entries = new ArrayList();
        }

        /// <summary>
        /// A sequence holding the given setups, in order; a null array or entry throws.
        /// </summary>
        protected SetupSequence(ISetupContext context, Array setups)
            : base(context)
        {
            Throw.ForNullItem(setups);
            entries = new ArrayList(setups);
        }

        /// <summary>
        /// Copy constructor; every entry is cloned.
        /// </summary>
        protected SetupSequence(SetupSequence x)
            : base(x)
        {
            entries = new ArrayList(x.entries.Count);
            foreach (ICloneable entry in x.entries)
                entries.Add(entry.Clone());
        }

        // --- PUBLISHED PROPERTIES ---

        public int Count
        {
            get { return entries.Count; }
        }

        public object this[int index]
        {
            get { return entries[index]; }
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// The index of the first entry for the given unit, or -1.
        /// </summary>
        public int IndexOf(IResourceDescriptor unit)
        {
            for (int index = 0; index < entries.Count; index++)
                if (unit != null && unit.Equals(UnitOf(entries[index])))
                    return index;
            return -1;
        }

        /// <summary>
        /// Appends a new entry for the unit and returns it.
        /// </summary>
        public object Add(ResourceDescriptor unit)
        {
            return Insert(entries.Count, unit);
        }

        /// <summary>
        /// Inserts a new entry for the unit at the index and returns it.
        /// </summary>
        public object Insert(int index, ResourceDescriptor unit)
        {
            Throw.ForNull(unit);
            if (index < 0 || index > entries.Count)
                throw new ArgumentOutOfRangeException();
            object entry = CreateEntry(unit);
            entries.Insert(index, entry);
            return entry;
        }

        /// <summary>
        /// Removes the given entry; an entry not in the sequence is ignored.
        /// </summary>
        public void Remove(object entry)
        {
            entries.Remove(entry);
        }

        public void RemoveAt(int index)
        {
            entries.RemoveAt(index);
        }

        public void RemoveRange(int index, int count)
        {
            entries.RemoveRange(index, count);
        }

        public void Clear()
        {
            entries.Clear();
        }

        /// <summary>
        /// Takes the entry at <paramref name="from"/> out and puts it back at <paramref name="to"/>.
        /// </summary>
        public void Move(int from, int to)
        {
            if (to < 0 || to >= entries.Count)
                throw new ArgumentOutOfRangeException();
            object entry = entries[from];
            entries.RemoveAt(from);
            entries.Insert(to, entry);
        }

        // --- PROTECTED METHODS ---

        /// <summary>
        /// A new entry for the unit.
        /// </summary>
        protected abstract object CreateEntry(ResourceDescriptor unit);

        /// <summary>
        /// The unit the entry is for.
        /// </summary>
        protected abstract IResourceDescriptor UnitOf(object entry);
    }
}
