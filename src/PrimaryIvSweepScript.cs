using System;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Functions.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
using Agilent.B1500.Scripting;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    /// <summary>
    /// Specifies a primary bias sweep.
    /// </summary>
    public class PrimaryIvSweepScript: PrimaryIvSweepSetup, IPrimaryIvSweepScript
    {
        /// <summary>
        /// Constructs an instance with composition.
        /// </summary>
        public PrimaryIvSweepScript(): base(new NullSetupContext(), SmuDescriptor.CreateVirtual(), new SmuPrimaryISweepScript(), new SmuPrimaryVSweepScript())
        {
            // No option starts as a script, so Pack writes the descriptors until a script is
            // assigned or unpacked.
            stopConditionScript = null;
            postOutputScript = null;
            biasRetentionScript = null;
        }

        /// <summary>
        /// Copy-constructs a bias sweep.
        /// </summary>
        /// <param name="x">A non-<c>null</c> bias sweep.</param>
        protected PrimaryIvSweepScript(PrimaryIvSweepScript x): base(x)
        {
            stopConditionScript = x.stopConditionScript;
            postOutputScript = x.postOutputScript;
            biasRetentionScript = x.biasRetentionScript;
        }

        ISmuPrimaryISweepScript IPrimaryIvSweepScript.ISweep
        {
            get
            {
                return ISweep;
            }
        }
        
        /// <summary>
        /// Gets the current sweep setup in use as the source of sweep values.
        /// </summary>
        public new SmuPrimaryISweepScript ISweep
        {
            get
            {
                return (SmuPrimaryISweepScript) base.ISweep;
            }
        }
        
        ISmuPrimaryVSweepScript IPrimaryIvSweepScript.VSweep
        {
            get
            {
                return VSweep;
            }
        }
        
        /// <summary>
        /// Gets the current sweep setup in use as the source of sweep values.
        /// </summary>
        public new SmuPrimaryVSweepScript VSweep
        {
            get
            {
                return (SmuPrimaryVSweepScript) base.VSweep;
            }
        }
        
        /// <summary>
        /// Specifies the abort condition.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="value"/> is <c>null</c>.</exception>
        public override IDescriptor StopCondition
        {
            get
            {
                return base.StopCondition;
            }
            set
            {
                // Assigning a descriptor clears any pending script, so the last of StopCondition
                // and StopConditionScript to be set wins.
                base.StopCondition = value;
                stopConditionScript = null;
            }
        }
        
        /// <summary>
        /// Specifies the script that evaluates to an abort condition.
        /// </summary>
        public string StopConditionScript
        {
            get
            {
                return stopConditionScript;
            }
            set
            {
                stopConditionScript = value;
            }
        }
        
        /// <summary>
        /// Specifies the post-sweep output.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="value"/> is <c>null</c>.</exception>
        public override IDescriptor PostOutput
        {
            get
            {
                return base.PostOutput;
            }
            set
            {
                // Assigning a descriptor clears any pending script, so the last of PostOutput and
                // PostOutputScript to be set wins.
                base.PostOutput = value;
                postOutputScript = null;
            }
        }
        
        /// <summary>
        /// Specifies the script that evaluates to post-sweep output.
        /// </summary>
        public string PostOutputScript
        {
            get
            {
                return postOutputScript;
            }
            set
            {
                postOutputScript = value;
            }
        }
        
        /// <summary>
        /// Specifies whether or not the DC forcing setup survives a bias sweep.
        /// </summary>
        /// <exception cref="ArgumentNullException">If <paramref name="value"/> is <c>null</c>.</exception>
        public override IDescriptor BiasRetention
        {
            get
            {
                return base.BiasRetention;
            }
            set
            {
                // Assigning a descriptor clears any pending script, so the last of BiasRetention
                // and BiasRetentionScript to be set wins.
                base.BiasRetention = value;
                biasRetentionScript = null;
            }
        }
        
        /// <summary>
        /// Specifies the script that evaluates to a bias retention state.
        /// </summary>
        public string BiasRetentionScript
        {
            get
            {
                return biasRetentionScript;
            }
            set
            {
                biasRetentionScript = value;
            }
        }
        
        /// <summary>
        /// Copies this DC bias sweep instance.
        /// </summary>
        /// <returns>A deep copy of this bias sweep instance.</returns>
        public override object Clone()
        {
            return new PrimaryIvSweepScript(this);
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
            // The sweep is evaluated first, so a bad sweep script stops evaluation before any
            // option changes.
            EvaluateSweep(context);
            EvaluateStopConditionScript(context);
            EvaluatePostOutputScript(context);
            EvaluateBiasRetentionScript(context);
        }
        
        /// <summary>
        /// Fills a parameter pack with data from this primary bias sweep.
        /// </summary>
        /// <param name="package">A parameter pack to fill.</param>
        /// <exception cref="SetupException">If synthesizing the parameters requires populating multi-bound setups and there is an insufficient number of pertinent SMU setups.</exception>
        public void Pack(IParameterPack package)
        {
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
            
            package.AddParameter("Measurement.Aborting.Condition", 0, stopConditionScript == null ? StopCondition.ToString() : stopConditionScript);
            package.AddParameter("Measurement.PostOutput.Value", 0, postOutputScript == null ? PostOutput.ToString() : postOutputScript);
            package.AddParameter("Measurement.PostOutput.Retention", 0, biasRetentionScript == null ? BiasRetention.ToString() : biasRetentionScript);
        }
        
        /// <summary>
        /// Populates a bias sweep according to the given parameter pack.
        /// </summary>
        /// <param name="package">A non-<c>null</c> parameter pack.</param>
        /// <exception cref="SetupException">If a single-unit setup is unpacked with multiple setups.</exception>
        public void Unpack(IParameterPack package)
        {
            if(base.Sweep == ISweep)
            {
                ISweep.Unpack(package);
            }
            else if(base.Sweep == VSweep)
            {
                VSweep.Unpack(package);
            }
        
            Parameter parameter = package.Parameters["Measurement.Aborting.Condition"];
            if(parameter != null)
            {
                string script = null;
                parameter.GetValue(ref script);
                // A name that resolves to a known criterion is applied at once; anything else is
                // kept as a script for Evaluate.
                IDescriptor stopCriterion = PrimaryIvSweepSetup.SweepStopCriterion.FindInSet(script);
                if(stopCriterion != null)
                {
                    StopCondition = stopCriterion;
                }
                else
                {
                    stopConditionScript = script;/* Unresolved script. Store it for later scripted evaluation. */
                }
            }

            Parameter parameterPostOutput = package.Parameters["Measurement.PostOutput.Value"];
            if(parameterPostOutput != null)
            {
                string script = null;
                parameterPostOutput.GetValue(ref script);
                IDescriptor postSweepOutput = PostSweepOutput.FindInSet(script);
                if(postSweepOutput != null)
                {
                    PostOutput = postSweepOutput;
                }
                else
                {
                    postOutputScript = script;/* Unresolved script. Store it for later scripted evaluation. */
                }
            }
            
            Parameter parameterRetention = package.Parameters["Measurement.PostOutput.Retention"];
            if(parameterRetention != null)
            {
                string script = null;
                parameterRetention.GetValue(ref script);
                // A value that is not a Switch name, including a missing string, is kept as a
                // script and checked only at evaluation.
                Switch retention = Switch.FindInSet(script);
                if(retention != null)
                {
                    BiasRetention = retention;
                }
                else
                {
                    biasRetentionScript = script;/* Unresolved script. Store it for later scripted evaluation. */
                }
            }
        }
        
        private void EvaluateSweep(IScriptContext context)
        {
            IScript iSweepScript = base.Sweep as IScript;
            if(iSweepScript != null)
            {
                iSweepScript.Evaluate(context);
            }
        }

        private void EvaluateStopConditionScript(IScriptContext context)
        {
            if(stopConditionScript == null)
            {
                return;
            }
            try
            {
                // The base setter is used so that the stored script survives, and the same text is
                // evaluated again on the next Evaluate.
                base.StopCondition = DescriptorResolver.Resolve(context.EvaluateAsString(stopConditionScript), StopConditions);
            }
            catch(NonStringScriptException)
            {
                throw;
            }
            catch(UnresolvedDescriptorException e)
            {
                // An unknown name is reported together with the permitted conditions.
                throw new SmuSweepStopConditionOutOfOptionsException(e.Value, StopConditions);
            }
        }
        
        private void EvaluatePostOutputScript(IScriptContext context)
        {
            if(postOutputScript == null)
            {
                return;
            }
            try
            {
                // The base setter is used so that the stored script survives, and the same text is
                // evaluated again on the next Evaluate.
                base.PostOutput = DescriptorResolver.Resolve(context.EvaluateAsString(postOutputScript), PostOutputs);
            }
            catch(NonStringScriptException)
            {
                throw;
            }
            catch(UnresolvedDescriptorException e)
            {
                throw new PostOutputOutOfOptionsException(e.Value, PostOutputs);
            }
        }
        
        /// <exception cref="NonStringScriptException">If the script does not evaluate to a string.</exception>
        private void EvaluateBiasRetentionScript(IScriptContext context)
        {
            if(biasRetentionScript == null)
            {
                return;
            }
            try
            {
                // The base setter is used so that the stored script survives, and the same text is
                // evaluated again on the next Evaluate.
                base.BiasRetention = DescriptorResolver.Resolve(context.EvaluateAsString(biasRetentionScript), Switch.Set);
            }
            catch(NonStringScriptException)
            {
                throw;
            }
            catch(UnresolvedDescriptorException e)
            {
                throw new BiasRetentionOutOfOptionsException(e.Value, Switch.Set);
            }
        }
        
        private string stopConditionScript;
        private string postOutputScript;
        private string biasRetentionScript;
    }
}
