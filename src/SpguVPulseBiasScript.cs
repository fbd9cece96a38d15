/*
 * Script-enabled pulse bias used by SpguVBiasScript; it holds no scripts, so Evaluate and Unpack
 * do nothing and Pack writes a fixed 0.0 bias source value at the given index.
 */
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Transport;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    public class SpguVPulseBiasScript : SpguVPulseBiasSetup, Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface.ISpguVPulseBiasScript
    {
        #region Constructor
        public SpguVPulseBiasScript()
        {

        }

        protected SpguVPulseBiasScript(SpguVPulseBiasScript x)
            : base(x)
        {

        }
        #endregion


        public override object Clone()
        {
            return new SpguVPulseBiasScript(this);
        }

        public void Evaluate(IScriptContext context)
        {

        }

        #region IPackable Members

        public void Pack(IParameterPack package, int index)
        {
            // Whatever the inherited settings hold, Pack sends 0.0 under the bias source key.
            Throw.ForNull(package);

            package.AddParameter("Measurement.Bias.Source", index, 0.0);
        }

        public void Unpack(IParameterPack package, int index)
        {

        }
        #endregion

    }
}
