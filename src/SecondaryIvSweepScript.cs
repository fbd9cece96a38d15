using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Scripting;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    /// <summary>
    /// Specifies a secondary bias sweep.
    /// </summary>
    public class SecondaryIvSweepScript: SecondaryIvSweepSetup, ISecondaryIvSweepScript
    {
        /// <summary>
        /// Constructs an instance with composition.
        /// </summary>
        public SecondaryIvSweepScript(): base(new NullSetupContext(), SmuDescriptor.CreateVirtual(), new SmuSecondaryISweepScript(), new SmuSecondaryVSweepScript())
        {
        }

        /// <summary>
        /// Copy-constructs a bias sweep.
        /// </summary>
        /// <param name="x">A non-<c>null</c> bias sweep.</param>
        protected SecondaryIvSweepScript(SecondaryIvSweepScript x): base(x)
        {
        }

        ISmuSecondaryISweepScript ISecondaryIvSweepScript.ISweep
        {
            get
            {
                return ISweep;
            }
        }
        
        /// <summary>
        /// Gets the current sweep setup in use as the source of sweep values.
        /// </summary>
        public new SmuSecondaryISweepScript ISweep
        {
            get
            {
                return (SmuSecondaryISweepScript) base.ISweep;
            }
        }
        
        ISmuSecondaryVSweepScript ISecondaryIvSweepScript.VSweep
        {
            get
            {
                return VSweep;
            }
        }
        
        /// <summary>
        /// Gets the current sweep setup in use as the source of sweep values.
        /// </summary>
        public new SmuSecondaryVSweepScript VSweep
        {
            get
            {
                return (SmuSecondaryVSweepScript) base.VSweep;
            }
        }
        
        /// <summary>
        /// Copies this DC bias sweep instance.
        /// </summary>
        /// <returns>A deep copy of this bias sweep instance.</returns>
        public override object Clone()
        {
            return new SecondaryIvSweepScript(this);
        }
        
        /// <summary>
        /// Evaluates the script's premises against a given script execution context.
        /// </summary>
        /// <param name="context">A non-<c>null</c> script execution context.</param>
        /// <exception cref="UnknownDescriptorException">If an option script does not resolve to a descriptor.</exception>
        /// <exception cref="NonNumericScriptException">If combined a numeric script contribution
        /// does not evaluate to a number.</exception>
        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);
            // A disabled secondary sweep is skipped, so its scripts are not evaluated and cannot
            // throw.
            if(!Sweep.Enabled)
            {
                return;
            }
            IScript iSweepScript = Sweep as IScript;
            if(iSweepScript != null)
            {
                iSweepScript.Evaluate(context);
            }
        }
        
        /// <summary>
        /// Fills a parameter pack with data from this secondary bias sweep.
        /// </summary>
        /// <param name="package">A parameter pack to fill.</param>
        /// <exception cref="SetupException">If synthesizing the parameters requires populating multi-bound setups and there is an insufficient number of pertinent SMU setups.</exception>
        public void Pack(IParameterPack package)
        {
            // A disabled secondary sweep writes nothing, so the pack carries no secondary
            // parameters.
            if(!base.Sweep.Enabled)
            {
                return;
            }
            
            // Only the active sweep, either current or voltage, is packed; the other one's values
            // are not saved.
            if(base.Sweep == ISweep)
            {
                ISweep.Pack(package);
            }
            else if(base.Sweep == VSweep)
            {
                VSweep.Pack(package);
            }
        }
        
        /// <summary>
        /// Populates a bias sweep according to the given parameter pack.
        /// </summary>
        /// <param name="package">A non-<c>null</c> parameter pack.</param>
        /// <exception cref="SetupException">If a single-unit setup is unpacked with multiple setups.</exception>
        public void Unpack(IParameterPack package)
        {
            // The enabled state is taken from this setup, not from the pack, so a disabled sweep
            // ignores any secondary values the pack holds.
            if(!base.Sweep.Enabled)
            {
                return;
            }
            
            if(base.Sweep == ISweep)
            {
                ISweep.Unpack(package);
            }
            else if(base.Sweep == VSweep)
            {
                VSweep.Unpack(package);
            } 
        }
    }
}
