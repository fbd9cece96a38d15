using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    /// <summary>
    /// Specifies a heterogeneous sequence of SPGU port setups.
    /// </summary>
    public class PortScriptSequence: PortSetupSequence, IPortScriptSequence
    {
        /// <summary>
        /// Constructs a sequence of unassigned ports.
        /// </summary>
        public PortScriptSequence(): base(new ChannelUnitPortScriptProviderSet())
        {
        }

        /// <summary>
        /// Constructs a sequence of unassigned ports with designated APGU/SPGU types.
        /// </summary>
        /// <param name="setups">A set of port setup providers.</param>
        public PortScriptSequence(ChannelUnitPortSetup[] setups): base(setups, new ChannelUnitPortScriptProviderSet())
        {
        }

        /// <summary>
        /// Copy-constructs a heterogeneous sequence of SPGU port setups.
        /// </summary>
        /// <param name="x">A non-<c>null</c> sequence of SPGU port setups</param>
        protected PortScriptSequence(PortScriptSequence x): base(x)
        {
        }

        /// <summary>
        /// Copies this sequence of port setups.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public override object Clone()
        {
            // Copying goes through the base copy constructor; a sequence built from setups also
            // keeps its script provider set.
            return new PortScriptSequence(this);
        }
        
        IChannelUnitPortScript IPortScriptSequence.this[int index]
        {
            get
            {
                // Every entry is cast to IChannelUnitPortScript, so the provider set must supply
                // script ports for this cast to hold.
                return (IChannelUnitPortScript) base[index];
            }
        }
    }
}
