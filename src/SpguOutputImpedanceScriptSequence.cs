/*
 * Specializes the SPGU output impedance setup sequence so that its elements are script objects.
 * The base sequence calls Create to build each element, and the explicit indexer hands elements
 * out through the script interface.
 */
namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
    using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;

    using ServiceInterface = Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
    using P = Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;

    public class SpguOutputImpedanceScriptSequence
        : P.SpguOutputImpedanceSetupSequence
        , ServiceInterface.ISpguOutputImpedanceScriptSequence
    {
        public SpguOutputImpedanceScriptSequence()
        {
        }

        public SpguOutputImpedanceScriptSequence(P.SpguOutputImpedanceSetup[] setups)
            : base(setups)
        {
        }

        public SpguOutputImpedanceScriptSequence(SpguOutputImpedanceScriptSequence x)
            : base(x)
        {
        }

        ServiceInterface.ISpguOutputImpedanceScript ServiceInterface.ISpguOutputImpedanceScriptSequence.this[int index]
        {
            get
            {
                // The cast needs every element to be an SpguOutputImpedanceScript, which holds for
                // elements made by Create; an element of another setup type throws
                // InvalidCastException here.
                return (ServiceInterface.ISpguOutputImpedanceScript)this[index];
            }
        }

        public override object Clone()
        {
            return new SpguOutputImpedanceScriptSequence(this);
        }

        protected override P.SpguOutputImpedanceSetup Create(P.ISetupContext context, SpguDescriptor spguDscr)
        {
            // Produces the script subclass so that each element supports Evaluate, Pack and
            // Unpack.
            return new SpguOutputImpedanceScript(context, spguDscr);
        }
    }
}
