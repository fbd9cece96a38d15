using System.Collections.Generic;

using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Analysis.Methods
{
    /// <summary>
    /// The operation macros of a data process definition, in the order they apply.
    /// </summary>
    public class MacroDefinitionSet
    {
        private readonly List<MacroDefinition> macros;


        // --- CONSTRUCTORS ---

        public MacroDefinitionSet()
        {
            macros = new List<MacroDefinition>();
        }


        /// <summary>
        /// A copy; the macros themselves are immutable and shared.
        /// </summary>
        public MacroDefinitionSet(MacroDefinitionSet x)
        {
            Throw.ForNull(x);
            macros = new List<MacroDefinition>(x.macros);
        }


        // --- PUBLISHED PROPERTIES ---

        public int Count
        {
            get { return macros.Count; }
        }


        public MacroDefinition this[int index]
        {
            get { return macros[index]; }
        }


        // --- PUBLISHED METHODS ---

        public void Add(MacroDefinition macro)
        {
            Throw.ForNull(macro);
            macros.Add(macro);
        }


        public void Clear()
        {
            macros.Clear();
        }


        /// <summary>
        /// The ASSIGN macro that defines the datum, or null.
        /// </summary>
        public MacroDefinition Find(IDatumDescriptor datum)
        {
            Throw.ForNull(datum);
            foreach (MacroDefinition macro in macros)
            {
                if (!macro.IsRemove && macro.Name == datum.Name)
                {
                    return macro;
                }
            }
            return null;
        }


        /// <summary>
        /// Applies the macros, in order, to the data: an ASSIGN appends its datum, a REMOVE drops
        /// the datum of its name if present. A name used by two macros, or an ASSIGN of a name
        /// already in the data, throws DuplicateMacroNameException.
        /// </summary>
        public void CollectData(DatumDescriptorSet data)
        {
            Throw.ForNull(data);
            List<string> names = new List<string>();
            foreach (MacroDefinition macro in macros)
            {
                if (names.Contains(macro.Name))
                {
                    throw new DuplicateMacroNameException(macro.Name);
                }
                names.Add(macro.Name);

                int index = data.IndexOf(new DatumDescriptor(macro.Name));
                if (macro.IsRemove)
                {
                    if (index >= 0)
                    {
                        data.RemoveAt(index);
                    }
                }
                else
                {
                    if (index >= 0)
                    {
                        throw new DuplicateMacroNameException(macro.Name);
                    }
                    data.Add(new DatumDescriptor(macro.Name));
                }
            }
        }
    }
}
