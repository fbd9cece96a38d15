using System;
using System.Collections.Generic;

using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.PrimitiveTest;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Analysis.Methods
{
    /// <summary>
    /// The outputs of a test setup: the names of the data and variables that the test hands back
    /// to its caller after a run.
    /// </summary>
    public class OutputDefinition : ICloneable
    {
        private const string Key = "Output.Name";

        private readonly List<string> names;


        // --- CONSTRUCTORS ---

        public OutputDefinition()
        {
            names = new List<string>();
        }


        protected OutputDefinition(OutputDefinition x)
        {
            Throw.ForNull(x);
            names = new List<string>(x.names);
        }


        // --- PUBLISHED METHODS ---

        public object Clone()
        {
            return new OutputDefinition(this);
        }


        /// <summary>
        /// The output names refer to the data of the run, which the context does not hold before
        /// the run, so only a null context is refused.
        /// </summary>
        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);
        }


        /// <summary>
        /// Adds one parameter "Output.Name" per name, indexed from 0.
        /// </summary>
        public void Pack(IParameterPack pack)
        {
            Throw.ForNull(pack);
            for (int i = 0; i < names.Count; ++i)
            {
                pack.AddParameter(Key, i, names[i]);
            }
        }


        /// <summary>
        /// Replaces the names by those in the pack; none packed gives none.
        /// </summary>
        public void Unpack(IParameterPack pack)
        {
            Throw.ForNull(pack);
            names.Clear();
            names.AddRange(pack.Parameters.TextsOf(Key));
        }
    }
}
