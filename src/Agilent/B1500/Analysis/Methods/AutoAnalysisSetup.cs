using System;
using System.Collections.Generic;

using Agilent.B1500.Test.Methods.PrimitiveTest;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Analysis.Methods
{
    /// <summary>
    /// The automatic analysis of a test setup: the statements run on the measured data, held by
    /// the binding the setup is bound to.
    /// </summary>
    public class AutoAnalysisSetup : ICloneable
    {
        private Binding bound;


        // --- CONSTRUCTORS ---

        public AutoAnalysisSetup()
        {
            bound = new Binding();
        }


        protected AutoAnalysisSetup(AutoAnalysisSetup x)
        {
            Throw.ForNull(x);
            bound = new Binding(x.bound);
        }


        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// The binding in use; never null.
        /// </summary>
        public Binding Bound
        {
            get { return bound; }
        }


        // --- PUBLISHED METHODS ---

        public object Clone()
        {
            return new AutoAnalysisSetup(this);
        }


        /// <summary>
        /// The analysis statements, in order, packed under a key prefix.
        /// </summary>
        public class Binding
        {
            private readonly List<string> statements;


            // --- CONSTRUCTORS ---

            public Binding()
            {
                statements = new List<string>();
            }


            public Binding(Binding x)
            {
                Throw.ForNull(x);
                statements = new List<string>(x.statements);
            }


            // --- PUBLISHED METHODS ---

            /// <summary>
            /// Adds one parameter "prefix.Statement" per statement, indexed from 0.
            /// </summary>
            public void Pack(IParameterPack pack, string prefix)
            {
                Throw.ForNullArgs(pack, prefix);
                for (int i = 0; i < statements.Count; ++i)
                {
                    pack.AddParameter(prefix + ".Statement", i, statements[i]);
                }
            }


            /// <summary>
            /// Replaces the statements by those packed under the prefix; none packed gives none.
            /// </summary>
            public void Unpack(IParameterPack pack, string prefix)
            {
                Throw.ForNullArgs(pack, prefix);
                statements.Clear();
                statements.AddRange(pack.Parameters.TextsOf(prefix + ".Statement"));
            }
        }
    }
}
