/*
 * Adds the script interface to the SPGU continuous run mode setup without adding any script state
 * of its own. Evaluate, Pack and Unpack only reject a null argument: nothing is evaluated, written
 * to the parameter pack or read from it, so every setting comes from the inherited setup. Clone
 * copies through the protected copy constructor, which only passes to the base copy.
 */
namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    #region - Using directive


    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
    using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
    using Agilent.B1500.Transport;

    using ServiceInterface = Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
    using SpaPrim = Agilent.B1500.Instrumentation.Models.Spa.Primitives;
    using P = Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;

    #endregion
    //-------------------------------------------------------------------

    public class SpguContinuousRunModeScript               // Continuous run mode
        : P.SpguContinuousRunModeSetup
        , ServiceInterface.ISpguContinuousRunModeScript
    {
        //-------------------------------------------------------------------
        #region - Constructor/destructor

        /// <summary>
        /// Creates a new instance of the SpguContinuousRunMode class.
        /// </summary>
        public SpguContinuousRunModeScript()
            : this(new NullSetupContext())
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="x">A SpguContinuousRunMode object.</param>
        protected SpguContinuousRunModeScript(SpguContinuousRunModeScript x)
            : base(x)
        {
        }

        /// <summary>
        /// Creates a new instance of the SpguContinuousRunMode class.
        /// </summary>
        /// <param name="context">A setup context object</param>
        public SpguContinuousRunModeScript(ISetupContext context)
            : base(context)
        {
        }
        #endregion
        //-------------------------------------------------------------------
        #region - Methods

        public override object Clone()
        {
            // Returning this type rather than the base type keeps a clone usable through the
            // script interface.
            return new SpguContinuousRunModeScript(this);
        }

        public void Evaluate(IScriptContext context)
        {
            // There is no script field to resolve, so the null check is the only effect.
            Throw.ForNull(context);
        }

        public void Pack(IParameterPack package)
        {
            // Writes no parameters, so a pack holds nothing for this mode.
            Throw.ForNull(package);
        }

        public void Unpack(IParameterPack package)
        {
            // Reads nothing, so unpacking leaves the current setup as it is.
            Throw.ForNull(package);
        }
        #endregion
        //-------------------------------------------------------------------
    }
    //-------------------------------------------------------------------
}
