using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Scripting;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    /// <summary>
    /// Specifies the SPGU setup of a populated B1500 test system.
    /// </summary>
    public class MultiChannelSpguScript: MultiChannelSpguSetup, IMultiChannelSpguScript
    {
        /// <summary>
        /// Constructs an SPGU setup, given no execution context.
        /// </summary>
        public MultiChannelSpguScript(): this(new NullSetupContext())
        {
        }

        /// <summary>
        /// Constructs an SPGU setup, given an execution context.
        /// </summary>
        /// <param name="context">A non-<c>null</c> setup execution context.</param>
        public MultiChannelSpguScript(ISetupContext context): base(context, new SpguRunControlScript(), new MultiChannelSpguPulseScript(), new MultiChannelSpguOutputImpedanceScript())
        {
        }
        
        /// <summary>
        /// Copy-constructs an SPGU setup.
        /// </summary>
        /// <param name="x">A non-<c>null</c> SPGU setup.</param>
        protected MultiChannelSpguScript(MultiChannelSpguScript x): base(x)
        {
        }
        ISpguRunControlScript IMultiChannelSpguScript.RunControl
        {
            get
            {
                return (ISpguRunControlScript) RunControl;
            }
        }

        /// <summary>
        /// Gets the run-control setup associated with this SPGU setup.
        /// </summary>
        public new SpguRunControlScript RunControl
        {
            get
            {
                return (SpguRunControlScript) base.RunControl;
            }
        }

        IMultiChannelSpguLoadScript IMultiChannelSpguScript.Load
        {
            get
            {
                // Load is not supported by this setup and always reads as null through the
                // interface.
                return null;
            }
        }

        IMultiChannelSpguPulseScript IMultiChannelSpguScript.Pulse
        {
            get
            {
                return (IMultiChannelSpguPulseScript) Pulse;
            }
        }

        /// <summary>
        /// Gets the pulse output setup associated with this SPGU setup.
        /// </summary>
        public new MultiChannelSpguPulseScript Pulse
        {
            get
            {
                return (MultiChannelSpguPulseScript) base.Pulse;
            }
        }

        IMultiChannelSpguAlwgScript IMultiChannelSpguScript.Alwg
        {
            get
            {
                // ALWG is not supported by this setup and always reads as null through the
                // interface.
                return null;
            }
        }

        IMultiChannelSpguOutputImpedanceScript IMultiChannelSpguScript.OutputImpedance
        {
            get
            {
                return (IMultiChannelSpguOutputImpedanceScript) OutputImpedance;
            }
        }

        /// <summary>
        /// Gets the output impedance setup associated with this SPGU setup.
        /// </summary>
        public new MultiChannelSpguOutputImpedanceScript OutputImpedance
        {
            get
            {
                return (MultiChannelSpguOutputImpedanceScript) base.OutputImpedance;
            }
        }

        /// <summary>
        /// Creates a copy of this SPGU setup instance.
        /// </summary>
        /// <returns>A deep copy of this SPGU setup.</returns>
        public override object Clone()
        {
            return new MultiChannelSpguScript(this);
        }

        /// <summary>
        /// Evaluates the script's premises against a given script execution context.
        /// </summary>
        /// <param name="context">A non-<c>null</c> script execution context.</param>
        /// <exception cref="NonNumericScriptException">If combined a numeric script contribution
        /// does not evaluate to a number.</exception>
        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);
            
            // With no pulse ports the whole SPGU setup is left unevaluated, including run control
            // and output impedance.
            if(Pulse.Sequence.Count != 0)
            {
                RunControl.Evaluate(context);
                Pulse.Evaluate(context);
                OutputImpedance.Evaluate(context);
            }
        }
        
        /// <summary>
        /// Fills a parameter pack with data from this SPGU setup.
        /// </summary>
        /// <param name="package">A parameter pack to fill.</param>
        public void Pack(IParameterPack package)
        {
            Throw.ForNull(package);

            // An empty pulse sequence writes nothing to the pack, so an unused SPGU leaves no
            // parameters behind.
            if(Pulse.Sequence.Count != 0)
            {
                RunControl.Pack(package);
                Pulse.Pack(package);
                OutputImpedance.Pack(package);
            }
        }

        /// <summary>
        /// Populates the SPGU setup according to the given parameter pack.
        /// </summary>
        /// <param name="package">A non-<c>null</c> parameter pack.</param>
        public void Unpack(IParameterPack package)
        {
            Throw.ForNull(package);
        
            // Unpack reads every part even when the pack holds no pulse ports, unlike Pack, which
            // writes nothing in that case.
            RunControl.Unpack(package);
            Pulse.Unpack(package);
            OutputImpedance.Unpack(package);
        }
    }
}
