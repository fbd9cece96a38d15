using System;
using System.Collections.Generic;

using Agilent.B1500.Test.Methods.PrimitiveTest;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Analysis.Methods
{
    /// <summary>
    /// The data processing of a test setup: its operation macros.
    /// </summary>
    public class DataProcessDefinition : ICloneable
    {
        private const string NameKey = "DataProcess.Macro.Name";
        private const string ProcedureKey = "DataProcess.Macro.Procedure";

        private readonly MacroDefinitionSet operationMacros;


        // --- CONSTRUCTORS ---

        public DataProcessDefinition()
        {
            operationMacros = new MacroDefinitionSet();
        }


        protected DataProcessDefinition(DataProcessDefinition x)
        {
            Throw.ForNull(x);
            operationMacros = new MacroDefinitionSet(x.operationMacros);
        }


        // --- PUBLISHED PROPERTIES ---

        public MacroDefinitionSet OperationMacros
        {
            get { return operationMacros; }
        }


        // --- PUBLISHED METHODS ---

        public object Clone()
        {
            return new DataProcessDefinition(this);
        }


        /// <summary>
        /// Adds "DataProcess.Macro.Name" for each macro (indexed from 0) and
        /// "DataProcess.Macro.Procedure" for each that has a procedure (an ASSIGN).
        /// </summary>
        public void Pack(IParameterPack pack)
        {
            Throw.ForNull(pack);
            for (int i = 0; i < operationMacros.Count; ++i)
            {
                MacroDefinition macro = operationMacros[i];
                pack.AddParameter(NameKey, i, macro.Name);
                if (macro.Procedure != null)
                {
                    pack.AddParameter(ProcedureKey, i, macro.Procedure);
                }
            }
        }


        /// <summary>
        /// Replaces the macros by those in the pack; a name without a procedure is a REMOVE.
        /// </summary>
        public void Unpack(IParameterPack pack)
        {
            Throw.ForNull(pack);
            operationMacros.Clear();
            List<string> names = pack.Parameters.TextsOf(NameKey);
            for (int i = 0; i < names.Count; ++i)
            {
                string procedure = null;
                Parameter procedureParameter = pack.Parameters[ProcedureKey, i];
                if (procedureParameter != null)
                {
                    procedureParameter.GetValue(ref procedure);
                }
                operationMacros.Add(new MacroDefinition(names[i], procedure));
            }
        }
    }
}
