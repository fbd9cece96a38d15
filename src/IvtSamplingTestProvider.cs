/*
 * Defines the provider that creates I/V-t sampling test setups. It builds either a fresh setup
 * from the global context or one imported from a transport package named "I/V-t Sampling".
 */
namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    /// <summary>
    /// 波形モニタ測定実装クラス。
    /// </summary>
    public class IvtSamplingTestProvider : PrimitiveTestProvider
    {
        /// <summary>
        /// IvtSamplingTestProviderのインスタンスを初期化します。
        /// </summary>
	    public IvtSamplingTestProvider()
            : base(new IvtSamplingTestProfile())
	    {
	    }

        /// <inheritdoc/>
        public override object Clone()
        {
            // Returns this same instance instead of a copy, so every clone shares one provider.
            return this;
        }

        /// <inheritdoc/>
        public override PrimitiveTestSetup CreateSetup()
        {
            return new IvtSamplingTestSetup(Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.Setup.GlobalContext);
        }

        /// <inheritdoc/>
        public override PrimitiveTestSetup CreateSetup(Agilent.B1500.Transport.PrimitiveTestSetup package)
        {
            Throw.ForNull(package);

            // A package with any other name yields null instead of a setup.
            if (package.Name != "I/V-t Sampling")
            {
                return null;
            }
            else
            {
                // The parameterless constructor builds the full function from the global context,
                // while the parameterless CreateSetup above uses the minimal one.
                var setup = new IvtSamplingTestSetup();

                setup.Import(package);

                return setup;
            }
        }
    }
}
