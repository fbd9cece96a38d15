/*
 * Script-enabled form of SpguVBiasSetup whose only scriptable part is a pulse bias. Both public
 * constructors give the inherited setup a new SpguVPulseBiasScript, so the PulseBias casts hold
 * for instances built here. Pack and Unpack forward to that pulse bias with the caller's index.
 * Evaluate only checks its argument, because there are no scripts at this level.
 */
using System;

using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Transport;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using T = Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    public class SpguVBiasScript : SpguVBiasSetup, T.ISpguVBiasScript
    {
        #region Constructor
        /// <summary>
        /// ctor
        /// </summary>
        public SpguVBiasScript() : base(new NullSetupContext(), SpguDescriptor.CreateVirtual(),
            new SpguVPulseBiasScript()) { }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="context"></param>
        /// <param name="spguDscr"></param>
        public SpguVBiasScript(ISetupContext context, SpguDescriptor spguDscr)
            : base(context, spguDscr, new SpguVPulseBiasScript())
        {
        }

        /// <summary>
        /// copy ctor
        /// </summary>
        /// <param name="x"></param>
        protected SpguVBiasScript(SpguVBiasScript x)
            : base(x)
        {

        }
        #endregion



        #region Accessor
        // hide base type member - provide a script-enabled mode instead
        T.ISpguVPulseBiasScript T.ISpguVBiasScript.PulseBias
        {
            // Returns the same object as the public PulseBias, typed for the script interface.
            get { return (SpguVPulseBiasScript)PulseBias; }
        }

        // hide the provided inherited property, returning a script-enabled mode instead
        public new SpguVPulseBiasScript PulseBias
        {
            get { return (SpguVPulseBiasScript)base.PulseBias; }
        }

        // hide base type member - provide a dummy instead
        T.ISpguVAlwgBiasScript T.ISpguVBiasScript.AlwgBias
        {
            // No AlwgBias is offered through the script interface; callers get null.
            get { return null; }
        }
        #endregion


        #region Implementation of ICloneable<SpguVBiasScript> Members

        public override object Clone()
        {
            // Copies through the protected copy constructor, which hands everything to the
            // inherited copy.
            return new SpguVBiasScript(this);
        }

        #endregion

        #region Implementation of IScript Members

        public void Evaluate(IScriptContext context)
        {
            // Throws for a null context and otherwise changes nothing.
            Throw.ForNull(context);
        }

        #endregion

        #region Implementation of IPackable Members

        public void Pack(IParameterPack package, int index)
        {
            // The package is checked here, then the pulse bias writes the entries for this index.
            Throw.ForNull(package);
            // pack parameters
            this.PulseBias.Pack(package, index);
        }

        #endregion

        #region Implementation of IPackable Members

        public void Unpack(IParameterPack package, int index)
        {
            // The pulse bias receives the same index that Pack used.
            Throw.ForNull(package);
            // unpack parameters
            this.PulseBias.Unpack(package, index);
        }

        #endregion
    }
}
