/*
 * Specializes the SPGU pulse setup sequence so that the base sequence builds SpguPulseScript
 * elements through Create, and exposes those elements through the script interface's indexer.
 * Clone and the copy constructor leave the copying to the base sequence.
 */
namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    #region - Using directive


    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
    using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;

    using ServiceInterface = Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
    using P = Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
    #endregion
    //-------------------------------------------------------------------

    /// <summary>
    /// <para>
    /// A script sequence that contains SpguPulseScript objects.
    /// </para>
    /// <para>
    /// This class represents a sequence of SPGU pulse output setups.
    /// </para>
    /// </summary>

    public class SpguPulseScriptSequence		// SPGU pulse output sequence
		: P.SpguPulseSetupSequence
		, ServiceInterface.ISpguPulseScriptSequence
	{
        //-------------------------------------------------------------------
        #region - Constructor/destructor

        public SpguPulseScriptSequence()
        {
        }

        /// <summary>
        /// Elements given here are passed to the base as they are; any element that is not an
        /// SpguPulseScript will fail the cast in the script indexer.
        /// </summary>
        public SpguPulseScriptSequence(P.SpguPulseSetup[] setups)
            : base(setups)
        {
        }

        public SpguPulseScriptSequence(SpguPulseScriptSequence x)
            : base(x)
        {
        }
        #endregion
        //-------------------------------------------------------------------
        #region - Properties

        ServiceInterface.ISpguPulseScript ServiceInterface.ISpguPulseScriptSequence.this[int index]
        {
            get {
                return (ServiceInterface.ISpguPulseScript)this[index];
            }
        }
        #endregion
        //-------------------------------------------------------------------
        #region - Methods

        public override object Clone()
        {
            // Returns this type so that the copy still serves the script interface.
            return new SpguPulseScriptSequence(this);
        }

        protected override P.SpguPulseSetup Create(P.ISetupContext context, SpguDescriptor spguDscr)
        {
            // Uses the two-argument constructor, which gives each new pulse an
            // SpguPulseSourceScript as its primary output.
            return new SpguPulseScript(context, spguDscr);
        }
        #endregion
        //-------------------------------------------------------------------
	}
    //-------------------------------------------------------------------
}
