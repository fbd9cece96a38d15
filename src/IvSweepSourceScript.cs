/*
 * Combines a primary and a secondary IV sweep script under a NullSetupContext. Evaluate, Pack and
 * Unpack each pass the work to the primary script and then to the secondary script.
 */
namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    using Agilent.B1500.InterOpModels;
    using Agilent.B1500.Scripting;
    using Agilent.B1500.Transport;

    using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;

    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
    using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

    public class IvSweepSourceScript :
        IvSweepSourceSetup,
        IIvSweepSourceScript
    {
        public IvSweepSourceScript()
            : base
            (
              new NullSetupContext(),
              new PrimaryIvSweepScript(),
              new SecondaryIvSweepScript()
            )
        { 
        }

        protected IvSweepSourceScript(IvSweepSourceScript x)
            : base(x)
        { 
        }

        /// <summary>
        /// The explicit interface members return the typed properties below, which cast the base
        /// sweeps to the concrete script classes.
        /// </summary>
        IPrimaryIvSweepScript IIvSweepSourceScript.Primary { get { return Primary; } }

        public new PrimaryIvSweepScript Primary { get { return (PrimaryIvSweepScript)base.Primary; } }

        ISecondaryIvSweepScript IIvSweepSourceScript.Secondary { get { return Secondary; } }

        public new SecondaryIvSweepScript Secondary { get { return (SecondaryIvSweepScript)base.Secondary; } }

        public override object Clone()
        {
            return new IvSweepSourceScript(this);
        }

        /// <summary>
        /// The monitoring count is checked only after both sweeps have been evaluated.
        /// </summary>
        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);

            Primary.Evaluate(context);
            Secondary.Evaluate(context);

            AssertMonitoringTotalCountInRange();
        }

		/// <summary>
		/// Unlike Evaluate, this does not check the package for null before passing it on.
		/// </summary>
		public void Pack(IParameterPack package)
        {
            Primary.Pack(package);
            Secondary.Pack(package);
        }
        public void Unpack(IParameterPack package)
        {
            Primary.Unpack(package);
            Secondary.Unpack(package);
        }
    }
}
