/*
 * Keeps an ordered list of SMU and SPGU channel assignments for an IV sweep and writes them back
 * into the port, bias, monitor, sweep, pulse and SPGU setups of a shared IvSweepScriptFunction.
 * The list is first built from the function's port sequence, and its bias and sweep setups give
 * each SMU entry an output function and a mode. Callers can then add, remove, reorder, pack or
 * unpack entries. SetUp and Evaluate both run AssignChannels: it checks the list, resolves units
 * and remaps changed descriptors in every setup, and then deploys each role into the setups.
 */
using System;
using System.Collections;
using Agilent.B1500.DataModels;
using Agilent.B1500.InterOpModels;
using Agilent.B1500.Nls;
using Agilent.B1500.Scripting;
using Agilent.B1500.Analysis.Methods;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Transport;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Functions;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;

using Agilent.B1500.Instrumentation.Models.Spa.Functions.ServiceInterface;
using Ag = Agilent.B1500.Instrumentation.Models.ValraNix;
using AgService = Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using AgPrim = Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    /// <summary>
	/// Sweep channel definition primitive
	/// </summary>
    public class IvSweepChannelDefinition : Instrumentation.Models.ValraNix.Primitives.Setup,
        IIvSweepChannelDefinition, IScript, IPackable
	{
        #region Fields

        /// <summary>
        /// The script function whose setups are read when building assignments and written when
        /// deploying. It is held by reference, and the copy constructor shares the same instance.
        /// </summary>
        private IvSweepScriptFunction function;
        /// <summary>
        /// Ordered IvSweepChannelAssignment entries of both kinds. SecureSetupSequences makes the
        /// port and bias sequences follow this order, and Move reorders it.
        /// </summary>
        private ArrayList assignments;
        /// <summary>
        /// Stays associated with the current function's Sweep and Monitor. Its Verify result feeds
        /// the datum-name checks, and it is packed after the channels.
        /// </summary>
        private OptionalDataSymbolDefinition optDataSymDef;

        #endregion

        #region Properties

        /// <summary>
        /// Upper bound for SMU channels: the size of the combined SMU, VSU, VMU and GNDU set,
        /// rebuilt on every read.
        /// </summary>
        public int SmuMaxCount
        {
            get { return GetConcreteSmus().Count; }
        }

        /// <summary>
        /// Counts by runtime type on every read, so it reflects AddSmu, Remove and Unpack at once.
        /// </summary>
        public int SmuCount
        {
            get
            {
            	int count = 0;
                for (int index = 0; index < assignments.Count; index++)
                    if (assignments[index] is IvSweepSmuChannelAssignment)
            	        count++;
                return count;
            }
        }

        /// <summary>
        /// Upper bound for SPGU channels, taken from the configuration map's SPGU descriptors.
        /// </summary>
        public int SpguMaxCount
        {
            get { return Context.Configuration.Map.SpguDescriptors.Count; }
        }

        public int SpguCount
        {
            get
            {
                int count = 0;
                for (int index = 0; index < assignments.Count; index++)
            	    if (assignments[index] is IvSweepSpguChannelAssignment)
            		    count++;
            	return count;
            }
        }

        /// <summary>
        /// Total of SMU and SPGU entries; Move and the indexers work against this range.
        /// </summary>
        public int Count
        {
            get { return assignments.Count; }
        }

        public OptionalDataSymbolDefinition OptDataSymDef
        {
            get { return optDataSymDef; }
            // The setter rejects null and associates the new definition with the current
            // function's Sweep and Monitor, so it describes the same function as the channels do.
            set
            {
                Throw.ForNull(value);
                (optDataSymDef = value)
                    .Associate(function.Sweep, function.Monitor);
            }
        }

        /// <summary>
        /// Explicit interface indexer that forwards to the typed indexer; an out-of-range index
        /// throws from ArrayList.
        /// </summary>
        IIvSweepChannelAssignment IIvSweepChannelDefinition.this[int index]
        {
            get { return this[index]; }
        }

        public IvSweepChannelAssignment this[int index]
        {
            // The cast holds because every path in this class that adds to the list adds an
            // IvSweepChannelAssignment.
            get { return (IvSweepChannelAssignment) assignments[index]; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Rejects a null function and then mirrors that function's current setups:
        /// ResetAssignments reads the port sequence first and then the bias and sweep roles.
        /// </summary>
        public IvSweepChannelDefinition(Ag.Primitives.ISetupContext context,
            IvSweepScriptFunction function)
            : base(context)
        {
        	Throw.ForNull(function);
            this.function = function;
            assignments = new ArrayList();
            optDataSymDef = new OptionalDataSymbolDefinition(function.Sweep, function.Monitor);
            ResetAssignments();
        }

        /// <summary>
        /// Deep-copies the assignment list but shares the function. Each cloned entry gets query
        /// delegates bound to this instance's GetConcreteSmus or GetConcreteSpgus, so its unit
        /// lookups go through this object's Context rather than the source's.
        /// </summary>
        protected IvSweepChannelDefinition(IvSweepChannelDefinition x)
            : base(x)
        {
            this.function = x.function;
            assignments = new ArrayList();
            for (int index = 0; index < x.assignments.Count; index++)
            {
                IvSweepChannelAssignment assignment =
                    ((IvSweepChannelAssignment) x.assignments[index]).Clone() as IvSweepChannelAssignment;
                IvSweepSmuChannelAssignment smuAsgn = assignment as IvSweepSmuChannelAssignment;
                if (smuAsgn != null)
                    smuAsgn.SetSmuQuery(new IvSweepSmuChannelAssignment.SmuQuery(GetConcreteSmus));
                IvSweepSpguChannelAssignment spguAsgn = assignment as IvSweepSpguChannelAssignment;
                if (spguAsgn != null)
                    spguAsgn.SetSpguQuery(new IvSweepSpguChannelAssignment.SpguQuery(GetConcreteSpgus));
                assignments.Add(assignment);
            }
            // The cloned symbol definition is re-associated with the shared function's Sweep and
            // Monitor.
            optDataSymDef = (OptionalDataSymbolDefinition) x.optDataSymDef.Clone();
            optDataSymDef.Associate(function.Sweep, function.Monitor);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clones through the copy constructor, so assignments and the symbol definition are copied
        /// and the function is shared.
        /// </summary>
        public override object Clone()
        {
            return new IvSweepChannelDefinition(this);
        }

        /// <summary>
        /// Switches functions only when the argument is a different instance; the casts to object
        /// force a reference comparison even if an equality operator is overloaded. On a switch,
        /// the current assignments are discarded and rebuilt from the new function's setups.
        /// Returns this so calls can be chained.
        /// </summary>
        public IvSweepChannelDefinition Define(IvSweepScriptFunction function)
        {
        	Throw.ForNull(function);
            if ((object)function != (object)this.function)
            {
                this.function = function;
                optDataSymDef.Associate(function.Sweep, function.Monitor);
                ResetAssignments();
            }
            return this;
        }

        /// <summary>
        /// Pushes every assignment into its port script, in list order, without running any checks
        /// or deploy steps.
        /// </summary>
        public void SyncPortScripts()
        {
            for (int index = 0; index < Count; index++)
                this[index].SyncPortScript();
        }

        #endregion

        #region IScript

        /// <summary>
        /// <para>Evaluates the sweep channel definitions.</para>
        /// <para>See <see cref="IvSweepChannelDefinition.AssignChannels(IScriptContext)"/>.)</para>
        /// </summary>
        /// <param name="context">Evaluation context.</param>
        public void Evaluate(IScriptContext context)
        {
            AssignChannels(context);
        }

        #endregion

        #region ISetup

        /// <summary>
        /// <para>SetUps the sweep channel definitions.</para>
        /// <para>See <see cref="IvSweepChannelDefinition.AssignChannels()"/>.
        /// (Sweep, bias, monitor, and pulse channels are reassigned. Existing assignments and channel 
        /// definitions are all changed.)</para>
        /// </summary>
        public override void SetUp()
        {
            AssignChannels();
        }
        #endregion

        /// <summary>
        /// Adds the IvSweepChannelAssignment to this.
        /// </summary>
        /// <exception cref="InvalidOperationException">Condition: no idle SMU is left, or SmuCount >= SmuMaxCount.</exception>
        public IIvSweepChannelAssignment AddSmu()
        {
            // Passing null removes every assigned unit from the candidates, and the first
            // remaining unit is taken. The call throws when no unit is free or when the SMU count
            // has reached the size of the combined candidate set.
            AgService.SmuDescriptorSet idles = GetIdleSmus(null);
            if (idles.Count == 0 || SmuCount >= GetConcreteSmus().Count)
                throw new InvalidOperationException();
            // Any current or voltage name on the unit that repeats another entry's name is
            // cleared, then the port script created in the function's port sequence is wrapped, so
            // the list and the port sequence both gain the channel.
            IvSweepSmuChannelAssignment assignment = new IvSweepSmuChannelAssignment(function.Port.Sequence.Add(AdjustIvName(idles[0])) as SmuPortScript);
            // The query delegate is bound to this instance, so the new entry sees the same
            // candidate set that AddSmu used.
            assignment.SetSmuQuery(new IvSweepSmuChannelAssignment.SmuQuery(GetConcreteSmus));
            assignments.Add(assignment);
            return assignment;
        }

        public IIvSweepChannelAssignment AddSpgu()
        {
            // Mirrors AddSmu for SPGUs: it takes the first unassigned SPGU and throws when none is
            // free or the configured SPGU count is reached. Only the voltage name is adjusted for
            // SPGUs.
            AgService.SpguDescriptorSet idles = GetIdleSpgus(null);
            if (idles.Count == 0 || SpguCount >= Context.Configuration.Map.SpguDescriptors.Count)
                throw new InvalidOperationException();
            IvSweepSpguChannelAssignment assignment 
                = new IvSweepSpguChannelAssignment(function.Port.Sequence.Add(AdjustIvName(idles[0])) as SpguPortScript);
            assignment.SetSpguQuery(new IvSweepSpguChannelAssignment.SpguQuery(GetConcreteSpgus));
            assignments.Add(assignment);
            return assignment;
        }

        /// <summary>
        /// An assignment that is not in the list is ignored. The entry is removed from both the
        /// list and the function's port sequence; bias and monitor entries for its unit are not
        /// touched here, and SecureSetupSequences trims them on the next AssignChannels.
        /// </summary>
        public void Remove(IIvSweepChannelAssignment assignment)
        {
            int index = assignments.IndexOf(assignment);
            if (index < 0) return;
            IvSweepChannelAssignment asgn = (IvSweepChannelAssignment) assignments[index];
            assignments.RemoveAt(index);
            function.Port.Sequence.Remove(asgn.Port);
        }

        /// <summary>
        /// Moves an entry by step positions with wraparound and returns its new index; an unknown
        /// entry throws ArgumentException. Example with 4 entries: index 1 and step -3 give -2,
        /// which CirculateIndex maps to 2, so the entry is removed and reinserted at 2. Only the
        /// list order changes; port and bias sequences follow on the next AssignChannels.
        /// </summary>
        public int Move(IIvSweepChannelAssignment assignment, int step)
        {
            int index = assignments.IndexOf(assignment);
            if (index < 0)
                throw new ArgumentException();
            // The target index is computed from the full count. It is at most Count-1, which is
            // still a valid insert position after the removal.
            int circulated = CirculateIndex(index + step);
            assignments.RemoveAt(index);
            assignments.Insert(circulated, assignment);
            return circulated;
        }

        #region Primitive methods

        /// <summary>
        /// The three checks only read the list, so when one throws the function's setups are
        /// unchanged. AssignUnits then resolves units and remaps descriptors, and Deploy writes
        /// roles and modes. Deploy relies on the checks having passed: exactly one primary-sweep
        /// SMU and at most one SMU per sweep role.
        /// </summary>
        public void AssignChannels()
        {
            ThrowForNoSmuAssignment();
            VerifyModeConsistency();
            VerifyOutputFunctionConsistency();
            AssignUnits();
            Deploy();
        }

        /// <summary>
        /// Same sequence as the parameterless overload, except that units are evaluated against the
        /// script context and checked against the resources that context offers.
        /// </summary>
        public void AssignChannels(IScriptContext context)
        {
            ThrowForNoSmuAssignment();
            VerifyModeConsistency();
            VerifyOutputFunctionConsistency();
            AssignUnits(context);
            Deploy();
        }

        #endregion

        #region IPackable

        /// <summary>
        /// For each position, writes a Channel.UnitType of SMU or SPGU and then the assignment's
        /// own parameters under the same index, followed by the optional data symbol parameters.
        /// Unpack reads them back by these positional indices.
        /// </summary>
        public void Pack(IParameterPack package)
        {
            Throw.ForNull(package);
            for (int index = 0; index < assignments.Count; index++)
            {
                if (assignments[index] is IvSweepSmuChannelAssignment)
                    package.AddParameter("Channel.UnitType", index, "SMU");
                else if (assignments[index] is IvSweepSpguChannelAssignment)
                    package.AddParameter("Channel.UnitType", index, "SPGU");
                (assignments[index] as IvSweepChannelAssignment).Pack(package, index);
            }
            optDataSymDef.Pack(package);
        }

        [Obsolete("Use Unpack(:IPackage, :IParameterTranslatorSet) instead")]
        public void Unpack(IParameterPack package)
        {
            // Delegates to the newer overload with the default ValraNix parameter translators.
            Unpack(package, new AgPrim.DefaultParameterTranslatorSet());
        }

        /// <summary>
        /// Replaces every channel: the port sequence and the list are cleared first, then one
        /// channel is rebuilt for each index found for Channel.Unit. When Channel.UnitType is
        /// missing or is not SPGU the channel becomes an SMU, so a package with no unit types loads
        /// as all-SMU.
        /// </summary>
        public void Unpack(IParameterPack package, IParameterTranslatorSet translators)
        {
            Throw.ForNull(package);
            int[] indices = package.Parameters.IndicesOf("Channel.Unit");
            PortScriptSequence seq = function.Port.Sequence;
            seq.Clear();
            assignments.Clear();
            for (int index = 0; index < indices.Length; index++)
            {
                // Starts empty, so an absent parameter falls through to the SMU branch.
                string unitType = string.Empty;
                Parameter param = package.Parameters["Channel.UnitType", index];
                if (param != null)
                    param.GetValue(ref unitType);
                if (unitType == "SPGU")
                {
                    // Each channel starts on a virtual descriptor numbered index+1 (index 0 gets
                    // 1), and the assignment's Unpack then loads its own parameters for the same
                    // index.
                    SpguPortScript scr = (SpguPortScript) seq.Add(CreateSpguDescriptor(index));
                    IvSweepSpguChannelAssignment asgn =
                        new IvSweepSpguChannelAssignment(scr).Unpack(package, index, translators) as IvSweepSpguChannelAssignment;
                    asgn.SetSpguQuery(new IvSweepSpguChannelAssignment.SpguQuery(GetConcreteSpgus));
                    assignments.Add(asgn);
                }
                else
                {
                    SmuPortScript scr = (SmuPortScript) seq.Add(CreateSmuDescriptor(index));
                    IvSweepSmuChannelAssignment asgn =
                        new IvSweepSmuChannelAssignment(scr).Unpack(package, index, translators) as IvSweepSmuChannelAssignment;
                    asgn.SetSmuQuery(new IvSweepSmuChannelAssignment.SmuQuery(GetConcreteSmus));
                    assignments.Add(asgn);
                }
            }
            // The optional data symbols are unpacked last, after all channels exist.
            optDataSymDef.Unpack(package);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Clears the new unit's IName or VName when an assignment holding a different unit already
        /// uses the same name, so the new channel does not start with a name already in use.
        /// Example: an existing channel has IName "I1" and the new unit also carries "I1", so the
        /// new unit's IName becomes null. The descriptor is changed in place and then returned.
        /// </summary>
        private Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface.SmuDescriptor AdjustIvName(
            Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface.SmuDescriptor unit)
        {
            for (int index = 0; index < assignments.Count; index++)
            {
                IvSweepChannelAssignment asgn = assignments[index] as IvSweepChannelAssignment;
                if (asgn != null && !asgn.Unit.Equals(unit))
                {
                    if (unit.IName == (asgn).IName)
                        unit.IName = null;
                    if (unit.VName == (asgn).VName)
                         unit.VName = null;
                }
            }
            return unit;                        
        }

        /// <summary>
        /// SPGU variant: only the voltage name is compared and cleared.
        /// </summary>
        private Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface.SpguDescriptor AdjustIvName(
            Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface.SpguDescriptor unit)
        {
            for (int index = 0; index < assignments.Count; index++)
            {
                IvSweepChannelAssignment asgn = assignments[index] as IvSweepChannelAssignment;
                if (asgn != null && !asgn.Unit.Equals(unit) && unit.VName == (asgn).VName)
                    unit.VName = null;
            }
            return unit;                        
        }

        /// <summary>
        /// Calls RecallUnit on each entry; used only on the failure path of the context-based
        /// AssignUnits.
        /// </summary>
        private void RecallUnits()
        {
            foreach (IvSweepChannelAssignment asgn in assignments)
                asgn.RecallUnit();
        }

        /// <summary>
        /// Order matters. Bias roles are set first, then the secondary, synchronous and primary
        /// sweep steps overwrite Function and Mode for the same unit. A unit that has both a bias
        /// setup and the primary sweep therefore ends up as PrimarySweep.
        /// </summary>
        private void ResetAssignments()
        {
        	BuildAssignments();
            AssignBiasChannels();
            AssignSecondarySweepChannel();
            AssignSynchronousSweepChannel();
            AssignPrimarySweepChannel();
        }
        
        /// <summary>
        /// Creates one assignment for each SMU or SPGU port script in the port sequence, in the
        /// same order, and skips any other entry.
        /// </summary>
        private void BuildAssignments()
        {
            assignments.Clear();
            AgPrim.PortSetupSequence seq = function.Port.Sequence;
            for (int index = 0; index < seq.Count; index++)
            {
                SmuPortScript scr1 = seq[index] as SmuPortScript;
                if (scr1 != null)
                {
                    IvSweepSmuChannelAssignment asgn1 = new IvSweepSmuChannelAssignment(scr1);
                    asgn1.SetSmuQuery(new IvSweepSmuChannelAssignment.SmuQuery(GetConcreteSmus));
                    assignments.Add(asgn1);
                }
                
                SpguPortScript scr2 = seq[index] as SpguPortScript;
                if (scr2 != null)
                {
                    IvSweepSpguChannelAssignment asgn2 = new IvSweepSpguChannelAssignment(scr2);
                    asgn2.SetSpguQuery(new IvSweepSpguChannelAssignment.SpguQuery(GetConcreteSpgus));
                    assignments.Add(asgn2);
                }
            }
        }

        /// <summary>
        /// For each bias setup whose unit has an assignment, marks SMU entries Constant and derives
        /// their Mode. Common mode wins; otherwise the active Bias is compared by reference with
        /// IBias and VBias, and its Pulsed flag picks the pulsed variant. Bias setups without a
        /// matching assignment are skipped. An active bias that is neither IBias nor VBias, or an
        /// SPGU bias other than PulseBias, throws InvalidOperationException.
        /// </summary>
        private void AssignBiasChannels()
        {
        	AgPrim.BiasSetupSequence seq = function.Bias.Sequence;
            for (int index = 0; index < seq.Count; index++)
            {
                AgPrim.SmuIvBiasSetup setup1 = seq[index] as AgPrim.SmuIvBiasSetup;
                IvSweepSmuChannelAssignment asgn1;
                if (setup1 != null)
                {
                    asgn1 = FindSmuAssignmentFor(setup1.Bias.SmuDscr);
                    if (asgn1 == null) continue;
                    asgn1.Function = IvSweepSmuChannelAssignment.OutputFunction.Constant;
                    // Common mode takes precedence over whichever of IBias or VBias is active.
                    if (setup1.InCommonMode)
                        asgn1.Mode = IvSweepSmuChannelAssignment.OpMode.Common;
                    else if (ReferenceEquals(setup1.Bias, setup1.IBias))
                        asgn1.Mode = setup1.IBias.Pulsed ?
                            IvSweepSmuChannelAssignment.OpMode.IPulse :
                            IvSweepSmuChannelAssignment.OpMode.I;
                    else if (ReferenceEquals(setup1.Bias, setup1.VBias))
                        asgn1.Mode = setup1.VBias.Pulsed ?
                            IvSweepSmuChannelAssignment.OpMode.VPulse :
                            IvSweepSmuChannelAssignment.OpMode.V;
                    else
                        throw new InvalidOperationException();
                }
                AgPrim.SpguVBiasSetup setup2 = seq[index] as AgPrim.SpguVBiasSetup;
                IvSweepSpguChannelAssignment asgn2;
                if (setup2 != null)
                {
                    asgn2 = FindSpguAssignmentFor(setup2.Bias.SpguDscr);
                    if (asgn2 != null)
                    {
                        // VPulse is the only SPGU mode that can be derived from a bias setup.
                        if (ReferenceEquals(setup2.Bias, setup2.PulseBias))
                            asgn2.Mode = IvSweepSpguChannelAssignment.OpMode.VPulse;
                        else
                            throw new InvalidOperationException();
                    }
                }
            }
        }

        /// <summary>
        /// A disabled secondary sweep, or a sweep unit without an assignment, leaves the roles
        /// unchanged.
        /// </summary>
        private void AssignSecondarySweepChannel()
        {
        	AgPrim.SecondaryIvSweepSetup swpSetup = function.Sweep.Secondary;
            if (!swpSetup.Sweep.Enabled) return;
            IvSweepSmuChannelAssignment asgn = FindSmuAssignmentFor(swpSetup.Sweep.SmuDscr);
            if (asgn == null) return;
            asgn.Function = IvSweepSmuChannelAssignment.OutputFunction.SecondarySweep;
            if (ReferenceEquals(swpSetup.Sweep, swpSetup.ISweep))
                asgn.Mode = swpSetup.ISweep.Pulsed ?
                    IvSweepSmuChannelAssignment.OpMode.IPulse :
                    IvSweepSmuChannelAssignment.OpMode.I;
            else if (ReferenceEquals(swpSetup.Sweep, swpSetup.VSweep))
                asgn.Mode = swpSetup.VSweep.Pulsed ?
                    IvSweepSmuChannelAssignment.OpMode.VPulse :
                    IvSweepSmuChannelAssignment.OpMode.V;
            else
                throw new InvalidOperationException();
        }
        
        private void AssignSynchronousSweepChannel()
        {
        	AgPrim.PrimaryIvSweepSetup swpSetup = function.Sweep.Primary;
            if (!swpSetup.Sweep.Synchronous.Enabled) return;
            IvSweepSmuChannelAssignment asgn = FindSmuAssignmentFor(swpSetup.Sweep.Synchronous.SmuDscr);
            if (asgn == null) return;
            asgn.Function = IvSweepSmuChannelAssignment.OutputFunction.SynchronousSweep;
            if (ReferenceEquals(swpSetup.Sweep, swpSetup.ISweep))
                asgn.Mode = swpSetup.ISweep.SynchronousPulsed ?
                    IvSweepSmuChannelAssignment.OpMode.IPulse :
                    IvSweepSmuChannelAssignment.OpMode.I;
            else if (ReferenceEquals(swpSetup.Sweep, swpSetup.VSweep))
                asgn.Mode = swpSetup.VSweep.SynchronousPulsed ?
                    IvSweepSmuChannelAssignment.OpMode.VPulse :
                    IvSweepSmuChannelAssignment.OpMode.V;
            else
                throw new InvalidOperationException();
        }

        /// <summary>
        /// Unlike the other sweep roles there is no Enabled check: the primary sweep's unit is
        /// always looked up.
        /// </summary>
        private void AssignPrimarySweepChannel()
        {
        	AgPrim.PrimaryIvSweepSetup swpSetup = function.Sweep.Primary;
            IvSweepSmuChannelAssignment asgn = FindSmuAssignmentFor(swpSetup.Sweep.SmuDscr);
            if (asgn == null) return;
            asgn.Function = IvSweepSmuChannelAssignment.OutputFunction.PrimarySweep;
            if (ReferenceEquals(swpSetup.Sweep, swpSetup.ISweep))
                asgn.Mode = swpSetup.ISweep.PrimaryPulsed ?
                    IvSweepSmuChannelAssignment.OpMode.IPulse :
                    IvSweepSmuChannelAssignment.OpMode.I;
            else if (ReferenceEquals(swpSetup.Sweep, swpSetup.VSweep))
                asgn.Mode = swpSetup.VSweep.PrimaryPulsed ?
                    IvSweepSmuChannelAssignment.OpMode.VPulse :
                    IvSweepSmuChannelAssignment.OpMode.V;
            else
                throw new InvalidOperationException();
        }

        /// <summary>
        /// Throws NoSmuAssignedException when the list holds no SMU entry, which includes an empty
        /// list.
        /// </summary>
        private void ThrowForNoSmuAssignment()
        {
            for (int index = 0; index < assignments.Count; index++)
                if (assignments[index] is IvSweepSmuChannelAssignment)
                    return;
            throw new NoSmuAssignedException();
        }

        private void VerifyModeConsistency()
        {
            VerifySpguChannelsModeConsistency();
        }
        
        /// <summary>
        /// Every SPGU entry must share one mode, and the first SPGU's mode is the reference. With
        /// no SPGU entries nothing is checked.
        /// </summary>
        private void VerifySpguChannelsModeConsistency()
        {
            IDescriptor mode = null;
            foreach (IvSweepChannelAssignment asgn in assignments)
            {
                IvSweepSpguChannelAssignment spgAsgn = asgn as IvSweepSpguChannelAssignment;
                if (spgAsgn != null)
                {
                    if (mode == null)
                        mode = spgAsgn.Mode;
                    else if (!spgAsgn.Mode.Equals(mode))
                        throw new SpguModeInconsistencyException();
                }                
            }
        }
        
        /// <summary>
        /// VerifyPrimarySweepAssigned runs first, so the later checks and Deploy can count on a
        /// primary sweep. Then each sweep role may be held by at most one SMU, at most one SMU may
        /// be in a pulsed mode, and the synchronous mode must belong to the same family as the
        /// primary's.
        /// </summary>
        private void VerifyOutputFunctionConsistency()
        {
            VerifyPrimarySweepAssigned();
            VerifyOutputFunctionUniqueness(IvSweepSmuChannelAssignment.OutputFunction.PrimarySweep);
            VerifyOutputFunctionUniqueness(IvSweepSmuChannelAssignment.OutputFunction.SecondarySweep);
            VerifyOutputFunctionUniqueness(IvSweepSmuChannelAssignment.OutputFunction.SynchronousSweep);
            VerifySmuPulseModeUniqueness();
            VerifySynchronousSweepMode();
        }

        private void VerifyPrimarySweepAssigned()
        {
            foreach (IvSweepChannelAssignment asgn in assignments)
                if (asgn is IvSweepSmuChannelAssignment
                    && ((IvSweepSmuChannelAssignment) asgn).Function.Equals(
                        IvSweepSmuChannelAssignment.OutputFunction.PrimarySweep))
                    return;
            throw new MandatoryOutputFunctionException(IvSweepSmuChannelAssignment.OutputFunction.PrimarySweep);
        }

        /// <summary>
        /// Reports the first and second holders of a role in list order. Example: entries 0 and 2
        /// are both PrimarySweep, so SoleOutputFunctionException carries the units of entries 0 and
        /// 2.
        /// </summary>
        private void VerifyOutputFunctionUniqueness(IDescriptor function)
        {
            int firstFoundIndex = -1;
            for (int index = 0; index < assignments.Count; index++)
            {
                IvSweepSmuChannelAssignment asgn = assignments[index] as IvSweepSmuChannelAssignment;
                if (asgn != null && asgn.Function.Equals(function))
                {
                    if (firstFoundIndex <0)
                        firstFoundIndex = index;
                    else
                        throw new SoleOutputFunctionException(function,
                            ((IvSweepSmuChannelAssignment) assignments[firstFoundIndex]).Unit,
                            ((IvSweepSmuChannelAssignment) assignments[index]).Unit);
                }
            }
        }

        private void VerifySynchronousSweepMode()
        {
            IvSweepSmuChannelAssignment primaryAsgn 
                = FindSmuAssignmentForFunction(IvSweepSmuChannelAssignment.OutputFunction.PrimarySweep);
            IvSweepSmuChannelAssignment synchronousAsgn 
                = FindSmuAssignmentForFunction(IvSweepSmuChannelAssignment.OutputFunction.SynchronousSweep);
            if (primaryAsgn == null || synchronousAsgn == null) return;
            if (IvSweepSmuChannelAssignment.OpMode.ISet.IndexOf(primaryAsgn.Mode) >= 0
                && IvSweepSmuChannelAssignment.OpMode.ISet.IndexOf(synchronousAsgn.Mode) < 0)
                throw new SyncSweepModeException();
            if (IvSweepSmuChannelAssignment.OpMode.VSet.IndexOf(primaryAsgn.Mode) >= 0
                && IvSweepSmuChannelAssignment.OpMode.VSet.IndexOf(synchronousAsgn.Mode) < 0)
                throw new SyncSweepModeException();            
        }

        /// <summary>
        /// At most one SMU may be in a mode from PulseSet, whatever its role, so one pulsed sweep
        /// and one pulsed bias together also throw.
        /// </summary>
        private void VerifySmuPulseModeUniqueness()
        {
            int firstFoundIndex = -1;
            for (int index = 0; index < assignments.Count; index++)
            {
                IvSweepSmuChannelAssignment asgn = assignments[index] as IvSweepSmuChannelAssignment;
                if (asgn != null && IvSweepSmuChannelAssignment.OpMode.PulseSet.IndexOf(asgn.Mode) >= 0)
                {
                    if (firstFoundIndex <0)
                        firstFoundIndex = index;
                    else
                        throw new SoleSmuPulseModeException(
                            ((IvSweepSmuChannelAssignment) assignments[firstFoundIndex]).SmuUnit,
                            ((IvSweepSmuChannelAssignment) assignments[index]).SmuUnit);
                }
            }
        }
        
        /// <summary>
        /// Each entry is verified and its unit symbolized, then duplicates and consistency are
        /// checked across the whole list before any port script changes. SyncPortScript then writes
        /// each entry into its port script. When that changes the port's resource descriptor, the
        /// old-to-new pair is recorded so UpdateUnitAssignments can remap sweep, bias, monitor and
        /// SPGU setups that still name the old unit.
        /// </summary>
        private void AssignUnits()
        {
            foreach (IvSweepChannelAssignment asgn in assignments)
            {
                asgn.Verify();
                asgn.SymbolizeUnit();
            }
            AssertChannelUniqueness();
            AssertChannelConsistency();
            Hashtable updates = new Hashtable();
            foreach (IvSweepChannelAssignment asgn in assignments)
            {
                ResourceDescriptor old = asgn.Port.ResDscr;
                asgn.SyncPortScript();
                if (!asgn.Port.ResDscr.Equals(old))
                    updates[old] = asgn.Port.ResDscr;
            }
            UpdateUnitAssignments(updates);
        }

        /// <summary>
        /// Every entry is verified and its unit tested against the context before any entry is
        /// evaluated. A descriptor that the context does not offer therefore throws
        /// InvalidResourceDescriptorException before EvaluateUnit runs on any entry.
        /// </summary>
        private void AssignUnits(IScriptContext context)
        {
            foreach (IvSweepChannelAssignment asgn in assignments)
            {
                asgn.Verify();
                ResourceDescriptor dscr = asgn.TestUnit(context);
                if (ResDscrsInCtxt.IndexOf(dscr) < 0)
                    throw new AgService.InvalidResourceDescriptorException(dscr);
            }
            foreach (IvSweepChannelAssignment asgn in assignments)
                asgn.EvaluateUnit(context);
            // If the uniqueness or consistency check fails with an NlsException, RecallUnits runs
            // on every entry and the same exception is rethrown. No port script or setup is
            // updated in that case.
            try
            {
                AssertChannelUniqueness();
                AssertChannelConsistency();
            }
            catch (NlsException)
            {
                RecallUnits();
                throw;
            }
            Hashtable updates = new Hashtable();
            foreach (IvSweepChannelAssignment asgn in assignments)
            {
                ResourceDescriptor old = asgn.Port.ResDscr;
                asgn.SyncPortScript();
                if (!asgn.Port.ResDscr.Equals(old))
                    updates[old] = asgn.Port.ResDscr;
            }
            UpdateUnitAssignments(updates);
        }

        /// <summary>
        /// Compares each pair once (i2 greater than i1), so 4 entries give 6 pair checks. Equal
        /// units throw DuplicateChannelUnitException naming the earlier entry's unit. Datum names
        /// are checked pairwise and also against the names returned by the optional data symbol
        /// definition's Verify.
        /// </summary>
        private void AssertChannelUniqueness()
        {
            string[] datumNames = optDataSymDef.Verify();
            for (int i1 = 0; i1 < assignments.Count; i1++)
            {
                IvSweepChannelAssignment asgn1 = (IvSweepChannelAssignment) assignments[i1];
                for (int i2 = i1 + 1; i2 < assignments.Count; i2++)
                {
                    IvSweepChannelAssignment asgn2 = (IvSweepChannelAssignment) assignments[i2];
                    if (asgn2.Unit.Equals(asgn1.Unit))
                        throw new DuplicateChannelUnitException(asgn1.Unit.Name);
                    asgn1.AssertNoDatumNameConfliction(asgn2);
                }
                asgn1.AssertNoDatumNameConfliction(datumNames);
            }
        }

        private void AssertChannelConsistency()
        {
            foreach (IvSweepChannelAssignment asgn in assignments)
                asgn.VerifyConsistency();
        }

        /// <summary>
        /// All four remaps use the same old-to-new map; an empty map leaves the descriptors as they
        /// are.
        /// </summary>
        private void UpdateUnitAssignments(Hashtable updates)
        {
            UpdateSweepUnitAssignments(updates);
            UpdateBiasUnitAssignments(updates);
            UpdateMonitorUnitAssignments(updates);
            UpdateSpguUnitAssignments(updates);
        }

        private void UpdateSweepUnitAssignments(Hashtable updates)
        {
            AgPrim.PrimaryIvSweepSetup swp = function.Sweep.Primary;
            AgPrim.SecondaryIvSweepSetup su = function.Sweep.Secondary;
            if (updates.ContainsKey(swp.ISweep.SmuDscr))
                swp.ISweep.SmuDscr = updates[swp.ISweep.SmuDscr] as AgService.SmuDescriptor;
            if (updates.ContainsKey(swp.VSweep.SmuDscr))
                swp.VSweep.SmuDscr = updates[swp.VSweep.SmuDscr] as AgService.SmuDescriptor;
            if (updates.ContainsKey(swp.ISweep.Synchronous.SmuDscr))
                swp.ISweep.Synchronous.SmuDscr = updates[swp.ISweep.Synchronous.SmuDscr] as AgService.SmuDescriptor;
            if (updates.ContainsKey(swp.VSweep.Synchronous.SmuDscr))
                swp.VSweep.Synchronous.SmuDscr = updates[swp.VSweep.Synchronous.SmuDscr] as AgService.SmuDescriptor;
            if (updates.ContainsKey(su.ISweep.SmuDscr))
                su.ISweep.SmuDscr = updates[su.ISweep.SmuDscr] as AgService.SmuDescriptor;
            if (updates.ContainsKey(su.VSweep.SmuDscr))
                su.VSweep.SmuDscr = updates[su.VSweep.SmuDscr] as AgService.SmuDescriptor;
        }

        /// <summary>
        /// After remapping, two bias setups can share a unit, and each later duplicate is removed
        /// so the first is kept. Example: sequence [X, Y] with update X to Y becomes [Y, Y], and
        /// the second entry is dropped. The index2-- keeps the loop on the entry that shifted into
        /// the removed slot.
        /// </summary>
        private void UpdateBiasUnitAssignments(Hashtable updates)
        {
        	AgPrim.BiasSetupSequence seq = function.Bias.Sequence;
            for (int index = 0; index < seq.Count; index++)
            {
                AgPrim.ChannelUnitBiasSetup setup = seq[index];
                if (setup != null && updates.ContainsKey(setup.ResDscr))
                    setup.ResDscr = updates[setup.ResDscr] as ResourceDescriptor;
            }
            for (int index1 = 0; index1 < seq.Count; index1++)
            {
                AgPrim.ChannelUnitBiasSetup setup1 = seq[index1];
                if (setup1 != null)
                {
                    for (int index2 = index1 + 1; index2 < seq.Count; index2++)
                    {
                        AgPrim.ChannelUnitBiasSetup setup2 = seq[index2];
                        if (setup2 != null && setup2.ResDscr.Equals(setup1.ResDscr))
                        {
                            seq.Remove(setup2);
                            index2--;
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Same remap-then-deduplicate pass for the monitor sequence; only SmuIvMonitorSetup
        /// entries take part.
        /// </summary>
        private void UpdateMonitorUnitAssignments(Hashtable updates)
        {
        	AgPrim.MonitorSetupSequence seq = function.Monitor.Sequence;
            for (int index = 0; index < seq.Count; index++)
            {
                AgPrim.SmuIvMonitorSetup setup = seq[index] as AgPrim.SmuIvMonitorSetup;
                if (setup != null && updates.ContainsKey(setup.SmuDscr))
                    setup.SmuDscr = updates[setup.SmuDscr] as AgService.SmuDescriptor;
            }
            for (int index = 0; index < seq.Count; index++)
            {
                AgPrim.SmuIvMonitorSetup setup1 = seq[index] as AgPrim.SmuIvMonitorSetup;
                if (setup1 != null)
                {
                    for (int index2 = index + 1; index2 < seq.Count; index2++)
                    {
                        AgPrim.SmuIvMonitorSetup setup2 = seq[index2] as AgPrim.SmuIvMonitorSetup;
                        if (setup2 != null && setup2.SmuDscr.Equals(setup1.SmuDscr))
                        {
                            seq.Remove(setup2);
                            index2--;
                        }
                    }
                }
            }            
    	}

        /// <summary>
        /// Applies the remap-then-deduplicate pass to both SPGU sequences, output impedance first
        /// and then pulse, matching entries by SpguDscr.
        /// </summary>
        private void UpdateSpguUnitAssignments(Hashtable updates)
        {
        	AgPrim.SpguOutputImpedanceSetupSequence seq1 = function.Spgu.OutputImpedance.Sequence;
            for (int index = 0; index < seq1.Count; index++)
            {
                AgPrim.SpguOutputImpedanceSetup setup = seq1[index];
                if (setup != null && updates.ContainsKey(setup.SpguDscr))
                    setup.SpguDscr = updates[setup.SpguDscr] as AgService.SpguDescriptor;
            }
            for (int index = 0; index < seq1.Count; index++)
            {
                AgPrim.SpguOutputImpedanceSetup setup1 = seq1[index];
                if (setup1 != null)
                {
                    for (int index2 = index + 1; index2 < seq1.Count; index2++)
                    {
                        AgPrim.SpguOutputImpedanceSetup setup2 = seq1[index2];
                        if (setup2 != null && setup2.SpguDscr.Equals(setup1.SpguDscr))
                        {
                            seq1.Remove(setup2);
                            index2--;
                        }
                    }
                }
            }
        	AgPrim.SpguPulseSetupSequence seq2 = function.Spgu.Pulse.Sequence;
            for (int index = 0; index < seq2.Count; index++)
            {
                AgPrim.SpguPulseSetup setup = seq2[index];
                if (setup != null && updates.ContainsKey(setup.SpguDscr))
                    setup.SpguDscr = updates[setup.SpguDscr] as AgService.SpguDescriptor;
            }
            for (int index = 0; index < seq2.Count; index++)
            {
                AgPrim.SpguPulseSetup setup1 = seq2[index];
                if (setup1 != null)
                {
                    for (int index2 = index + 1; index2 < seq2.Count; index2++)
                    {
                        AgPrim.SpguPulseSetup setup2 = seq2[index2];
                        if (setup2 != null && setup2.SpguDscr.Equals(setup1.SpguDscr))
                        {
                            seq2.Remove(setup2);
                            index2--;
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// SecureSetupSequences first aligns the setups with the list, then the pulse setup is
        /// disabled, so only a pulsed sweep or bias step selects IPulse or VPulse again. Primary
        /// runs before synchronous because the synchronous step clears or extends whichever primary
        /// sweep the primary step selected. Bias channels come last and skip sweep entries, whose
        /// bias setups the sweep steps have already adjusted.
        /// </summary>
        private void Deploy()
        {
            SecureSetupSequences();
            ClearPulseAssignment();
            DeployPrimarySweepChannel();
            DeploySynchronousSweepChannel();
            DeploySecondarySweepChannel();
            DeployBiasChannels();
        }

        /// <summary>
        /// Makes position i of the port and bias sequences hold the unit of list entry i, trims
        /// anything past the list, and keeps one monitor entry for each SMU entry and no other.
        /// Example: entries [A, B] with port sequence [B, C, A] gives [A, B, C] after moving A, and
        /// [A, B] after the trim.
        /// </summary>
        private void SecureSetupSequences()
        {
        	AgPrim.PortSetupSequence portSequence = function.Port.Sequence;
            AgPrim.BiasSetupSequence biasSequence = function.Bias.Sequence;
            AgPrim.MonitorSetupSequence monSequence = function.Monitor.Sequence;
            for (int index = 0; index < assignments.Count; index++)
            {
                IvSweepChannelAssignment asgn = (IvSweepChannelAssignment) assignments[index];
                ResourceDescriptor unit = asgn.Unit;
                // Earlier positions are already fixed, so each move or insert only shifts entries
                // at or after the current index.
                int index1 = portSequence.IndexOf(unit);
                if (index1 < 0)
                    portSequence.Insert(index, unit);
                else if (index1 != index)
                    portSequence.Move(index1, index);
                // The assignment's unit script is copied into the port script at the same
                // position.
                if (unit is AgService.SmuDescriptor)
                    (portSequence[index] as SmuPortScript).SmuDscrScript = asgn.UnitScript;
                if (unit is AgService.SpguDescriptor)
                    (portSequence[index] as SpguPortScript).SpguDscrScript = asgn.UnitScript;
                int index2 = biasSequence.IndexOf(unit);
                if (index2 < 0)
                    biasSequence.Insert(index, unit);
                else if (index2 != index)
                    biasSequence.Move(index2, index);
                // Monitor entries are kept only for SMU entries; they are appended rather than
                // ordered.
                if (asgn is IvSweepSmuChannelAssignment)
                {
                    int index3 = monSequence.IndexOf(unit);
                    if (index3 < 0)
                        monSequence.Add(unit);
                }
            }
            // The entries left over past the list length are units no longer assigned, such as one
            // dropped by Remove.
            if (portSequence.Count > assignments.Count)
                portSequence.RemoveRange(assignments.Count, portSequence.Count - assignments.Count);
            if (biasSequence.Count > assignments.Count)
                biasSequence.RemoveRange(assignments.Count, biasSequence.Count - assignments.Count);
            // Removes monitors whose unit has no SMU assignment. index4 advances only when nothing
            // is removed, so no entry is skipped.
            int index4 = 0;
            while (index4 < monSequence.Count)
                if (FindSmuAssignmentFor(monSequence[index4].ResDscr) == null)
                    monSequence.RemoveAt(index4);
                else
                    index4++;
        }

        private void ClearPulseAssignment()
        {
            // Disables the pulse setup; the deploy steps that follow re-select a pulse only for a
            // pulsed channel.
            function.Pulse.Disable();
        }

        /// <summary>
        /// Dispatches on the primary's mode; any other mode, such as Common, throws
        /// InvalidOperationException.
        /// </summary>
        private void DeployPrimarySweepChannel()
        {
        	IvSweepSmuChannelAssignment asgn 
                = FindSmuAssignmentForFunction(IvSweepSmuChannelAssignment.OutputFunction.PrimarySweep);
            if (asgn == null) return;
            AgService.SmuDescriptor smu = asgn.SmuUnit;
            if (asgn.Mode.Equals(IvSweepSmuChannelAssignment.OpMode.I))
                DeployPrimaryIStaircaseSweepChannel(smu);
            else if (asgn.Mode.Equals(IvSweepSmuChannelAssignment.OpMode.IPulse))
                DeployPrimaryIPulseSweepChannel(smu);
            else if (asgn.Mode.Equals(IvSweepSmuChannelAssignment.OpMode.V))
                DeployPrimaryVStaircaseSweepChannel(smu);
            else if (asgn.Mode.Equals(IvSweepSmuChannelAssignment.OpMode.VPulse))
                DeployPrimaryVPulseSweepChannel(smu);
            else
                throw new InvalidOperationException();
        }
        
        /// <summary>
        /// The sweep's unit is set to a descriptor from CreateOmnipotent while the sweep is
        /// selected and its pulse flag is cleared, and the real SMU is restored in finally even if
        /// a step throws. Afterwards the SMU's bias follows the sweep, and its monitor is switched
        /// to voltage because the channel forces current.
        /// </summary>
        private void DeployPrimaryIStaircaseSweepChannel(AgService.SmuDescriptor smu)
        {
        	AgPrim.PrimaryIvSweepSetup pSetup = function.Sweep.Primary;
            pSetup.ISweep.SmuDscr = CreateOmnipotent();
            try
            {
                pSetup.Sweep = pSetup.ISweep;
                pSetup.ISweep.PrimaryPulsed = false;
            }
            finally { pSetup.ISweep.SmuDscr = smu; }
            AdjustBiasToPrimaryISweep();
            SwitchToVMonitor(smu);
        }
        
        /// <summary>
        /// Both the sweep and IPulse hold the placeholder unit while the pulse selects IPulse and
        /// is associated with the sweep; finally restores the SMU on both.
        /// </summary>
        private void DeployPrimaryIPulseSweepChannel(AgService.SmuDescriptor smu)
        {
        	AgPrim.PrimaryIvSweepSetup pSetup = function.Sweep.Primary;
            AgPrim.SmuIvPulseSetup pulse = function.Pulse;
            pSetup.ISweep.SmuDscr = pulse.IPulse.SmuDscr = CreateOmnipotent();
            try
            {
                pSetup.Sweep = pSetup.ISweep;
                pSetup.ISweep.PrimaryPulsed = true;
                pulse.Pulse = pulse.IPulse;
                pSetup.ISweep.Associate(pulse.IPulse);
            }
            finally { pSetup.ISweep.SmuDscr = pulse.IPulse.SmuDscr = smu; }
            AdjustBiasToPrimaryISweep();
            SwitchToVMonitor(smu);
        }

        /// <summary>
        /// Voltage staircase: same placeholder pattern, and the monitor is switched to current.
        /// </summary>
        private void DeployPrimaryVStaircaseSweepChannel(AgService.SmuDescriptor smu)
        {
        	AgPrim.PrimaryIvSweepSetup pSetup = function.Sweep.Primary;
            pSetup.VSweep.SmuDscr = CreateOmnipotent();
            try
            {
                pSetup.Sweep = pSetup.VSweep;
                pSetup.VSweep.PrimaryPulsed = false;
            }
            finally { pSetup.VSweep.SmuDscr = smu; }
            AdjustBiasToPrimaryVSweep();
            SwitchToIMonitor(smu);
        }
        
        /// <summary>
        /// Voltage pulse: VSweep and VPulse share the placeholder, the pulse is bound to the sweep,
        /// and the monitor is switched to current.
        /// </summary>
        private void DeployPrimaryVPulseSweepChannel(AgService.SmuDescriptor smu)
        {
        	AgPrim.PrimaryIvSweepSetup pSetup = function.Sweep.Primary;
            AgPrim.SmuIvPulseSetup pulse = function.Pulse;
            pSetup.VSweep.SmuDscr = pulse.VPulse.SmuDscr = CreateOmnipotent();
            try
            {
                pSetup.Sweep = pSetup.VSweep;
                pSetup.VSweep.PrimaryPulsed = true;
                pulse.Pulse = pulse.VPulse;
                pSetup.VSweep.Associate(pulse.VPulse);
            }
            finally { pSetup.VSweep.SmuDscr = pulse.VPulse.SmuDscr = smu; }
            AdjustBiasToPrimaryVSweep();
            SwitchToIMonitor(smu);
        }
        
        /// <summary>
        /// If the sweep SMU also has a bias setup, that bias is made dependent on the sweep.
        /// Pulsing and common mode are cleared, IBias is selected, its source and compliance values
        /// and scripts are copied from the sweep's start and compliance, and it is associated with
        /// the sweep. The unit is a placeholder during these changes and is reset to the sweep's
        /// SMU afterwards.
        /// </summary>
        private void AdjustBiasToPrimaryISweep()
        {
            SmuPrimaryISweepScript iSwp = function.Sweep.Primary.ISweep;
            SmuIvBiasScript bias = FindBiasFor(iSwp.SmuDscr);
            if (bias != null)
            {
                bias.SmuDscr = CreateOmnipotent();
                try
                {
                    bias.ClearPulsed();
                    bias.Dependent = true;
                    bias.InCommonMode = false;
                    bias.Bias = bias.IBias;
                    bias.IBias.Source = iSwp.Start;
                    bias.IBias.SourceScript = iSwp.StartScript;
                    bias.IBias.Compliance = iSwp.Compliance;
                    bias.IBias.ComplianceScript = iSwp.ComplianceScript;
                    iSwp.Associate(bias.IBias);
                }
                finally { bias.SmuDscr = iSwp.SmuDscr; }
            }
        }

        /// <summary>
        /// Voltage counterpart: VBias is selected and takes the voltage sweep's start and
        /// compliance.
        /// </summary>
        private void AdjustBiasToPrimaryVSweep()
        {
            SmuPrimaryVSweepScript vSwp = function.Sweep.Primary.VSweep;
            SmuIvBiasScript bias = FindBiasFor(vSwp.SmuDscr);
            if (bias != null)
            {
                bias.SmuDscr = CreateOmnipotent();
                try
                {
                    bias.ClearPulsed();
                    bias.Dependent = true;
                    bias.InCommonMode = false;
                    bias.Bias = bias.VBias;
                    bias.VBias.Source = vSwp.Start;
                    bias.VBias.SourceScript = vSwp.StartScript;
                    bias.VBias.Compliance = vSwp.Compliance;
                    bias.VBias.ComplianceScript = vSwp.ComplianceScript;
                    vSwp.Associate(bias.VBias);
                }
                finally { bias.SmuDscr = vSwp.SmuDscr; }
            }
        }

        private void DeploySynchronousSweepChannel()
        {
        	IvSweepSmuChannelAssignment asgn 
                = FindSmuAssignmentForFunction(IvSweepSmuChannelAssignment.OutputFunction.SynchronousSweep);
            if (asgn == null)
            {
                function.Sweep.Primary.Sweep.ClearSynchronous();
                return;
            }
            AgService.SmuDescriptor smu = asgn.SmuUnit;
            if (asgn.Mode.Equals(IvSweepSmuChannelAssignment.OpMode.I))
                DeploySynchronousIStaircaseSweepChannel(smu);
            else if (asgn.Mode.Equals(IvSweepSmuChannelAssignment.OpMode.IPulse))
                DeploySynchronousIPulseSweepChannel(smu);
            else if (asgn.Mode.Equals(IvSweepSmuChannelAssignment.OpMode.V))
                DeploySynchronousVStaircaseSweepChannel(smu);
            else if (asgn.Mode.Equals(IvSweepSmuChannelAssignment.OpMode.VPulse))
                DeploySynchronousVPulseSweepChannel(smu);
            else
                throw new InvalidOperationException();
        }
        
        /// <summary>
        /// Enables the synchronous current sweep without pulsing; the placeholder pattern and the
        /// finally restore match the primary steps.
        /// </summary>
        private void DeploySynchronousIStaircaseSweepChannel(AgService.SmuDescriptor smu)
        {
        	AgPrim.PrimaryIvSweepSetup pSetup = function.Sweep.Primary;
            pSetup.ISweep.Synchronous.SmuDscr = CreateOmnipotent();
            try
            {
                pSetup.ISweep.Synchronous.Enabled = true;
                pSetup.ISweep.SynchronousPulsed = false;
            }
            finally { pSetup.ISweep.Synchronous.SmuDscr = smu; }
            AdjustBiasToSynchronousISweep();
            SwitchToVMonitor(smu);
        }
        
        /// <summary>
        /// Pulsed synchronous current: the synchronous sweep and IPulse share the placeholder, and
        /// the pulse is associated with the primary ISweep.
        /// </summary>
        private void DeploySynchronousIPulseSweepChannel(AgService.SmuDescriptor smu)
        {
        	AgPrim.PrimaryIvSweepSetup pSetup = function.Sweep.Primary;
            AgPrim.SmuIvPulseSetup pulse = function.Pulse;
            pSetup.ISweep.Synchronous.SmuDscr = pulse.IPulse.SmuDscr 
                = CreateOmnipotent();
            try
            {
                pSetup.ISweep.Synchronous.Enabled = true;
                pSetup.ISweep.SynchronousPulsed = true;
                pulse.Pulse = pulse.IPulse;
                pSetup.ISweep.Associate(pulse.IPulse);
            }
            finally { pSetup.ISweep.Synchronous.SmuDscr = pulse.IPulse.SmuDscr = smu; }
            AdjustBiasToSynchronousISweep();
            SwitchToVMonitor(smu);
        }

        /// <summary>
        /// Enables the synchronous voltage sweep without pulsing, then adjusts its bias and
        /// switches its monitor to current.
        /// </summary>
        private void DeploySynchronousVStaircaseSweepChannel(AgService.SmuDescriptor smu)
        {
        	AgPrim.PrimaryIvSweepSetup pSetup = function.Sweep.Primary;
            pSetup.VSweep.Synchronous.SmuDscr = CreateOmnipotent();
            try
            {
                pSetup.VSweep.Synchronous.Enabled = true;
                pSetup.VSweep.SynchronousPulsed = false;
            }
            finally { pSetup.VSweep.Synchronous.SmuDscr = smu; }
            AdjustBiasToSynchronousVSweep();
            SwitchToIMonitor(smu);
        }
        
        /// <summary>
        /// Pulsed synchronous voltage: the pulse is associated with the primary VSweep and VPulse
        /// is selected.
        /// </summary>
        private void DeploySynchronousVPulseSweepChannel(AgService.SmuDescriptor smu)
        {
        	AgPrim.PrimaryIvSweepSetup pSetup = function.Sweep.Primary;
            AgPrim.SmuIvPulseSetup pulse = function.Pulse;
            pSetup.VSweep.Synchronous.SmuDscr = pulse.VPulse.SmuDscr 
                = CreateOmnipotent();
            try
            {
                pSetup.VSweep.Synchronous.Enabled = true;
                pSetup.VSweep.SynchronousPulsed = true;
                pulse.Pulse = pulse.VPulse;
                pSetup.VSweep.Associate(pulse.VPulse);
            }
            finally { pSetup.VSweep.Synchronous.SmuDscr = pulse.VPulse.SmuDscr = smu; }
            AdjustBiasToSynchronousVSweep();
            SwitchToIMonitor(smu);
        }

        /// <summary>
        /// Like the primary adjustment, except that the bias source script comes from
        /// CreateSyncISweepStartScript (offset plus primary start times ratio) instead of the
        /// synchronous sweep's own script. The numeric Source is still the synchronous Start.
        /// </summary>
        private void AdjustBiasToSynchronousISweep()
        {
            SmuSynchronousISweepScript iSwp = function.Sweep.Primary.ISweep.Synchronous;
            SmuIvBiasScript bias = FindBiasFor(iSwp.SmuDscr);
            if (bias != null)
            {
                bias.SmuDscr = CreateOmnipotent();
                try
                {
                    bias.ClearPulsed();
                    bias.Dependent = true;
                    bias.InCommonMode = false;
                    bias.Bias = bias.IBias;
                    bias.IBias.Source = iSwp.Start;
                    bias.IBias.SourceScript = CreateSyncISweepStartScript();
                    bias.IBias.Compliance = iSwp.Compliance;
                    bias.IBias.ComplianceScript = iSwp.ComplianceScript;
                    iSwp.Associate(bias.IBias);
                }
                finally { bias.SmuDscr = iSwp.SmuDscr; }
            }
        }

        /// <summary>
        /// Voltage counterpart, using CreateSyncVSweepStartScript for the bias source script.
        /// </summary>
        private void AdjustBiasToSynchronousVSweep()
        {
            SmuSynchronousVSweepScript vSwp = function.Sweep.Primary.VSweep.Synchronous;
            SmuIvBiasScript bias = FindBiasFor(vSwp.SmuDscr);
            if (bias != null)
            {
                bias.SmuDscr = CreateOmnipotent();
                try
                {
                    bias.ClearPulsed();
                    bias.Dependent = true;
                    bias.InCommonMode = false;
                    bias.Bias = bias.VBias;
                    bias.VBias.Source = vSwp.Start;
                    bias.VBias.SourceScript = CreateSyncVSweepStartScript();
                    bias.VBias.Compliance = vSwp.Compliance;
                    bias.VBias.ComplianceScript = vSwp.ComplianceScript;
                    vSwp.Associate(bias.VBias);
                }
                finally { bias.SmuDscr = vSwp.SmuDscr; }
            }
        }

        /// <summary>
        /// Without a secondary SMU the secondary sweep is disabled; otherwise dispatch on mode as
        /// for the primary.
        /// </summary>
        private void DeploySecondarySweepChannel()
        {
        	IvSweepSmuChannelAssignment asgn 
                = FindSmuAssignmentForFunction(IvSweepSmuChannelAssignment.OutputFunction.SecondarySweep);
            if (asgn == null)
            {
                function.Sweep.Secondary.Disable();
                return;
            }
            AgService.SmuDescriptor smu = asgn.SmuUnit;
            if (asgn.Mode.Equals(IvSweepSmuChannelAssignment.OpMode.I))
                DeploySecondaryIStaircaseSweepChannel(smu);
            else if (asgn.Mode.Equals(IvSweepSmuChannelAssignment.OpMode.IPulse))
                DeploySecondaryIPulseSweepChannel(smu);
            else if (asgn.Mode.Equals(IvSweepSmuChannelAssignment.OpMode.V))
                DeploySecondaryVStaircaseSweepChannel(smu);
            else if (asgn.Mode.Equals(IvSweepSmuChannelAssignment.OpMode.VPulse))
                DeploySecondaryVPulseSweepChannel(smu);
            else
                throw new InvalidOperationException();
        }

        /// <summary>
        /// The secondary path also sets Enabled, because the secondary sweep is disabled when no
        /// channel holds that role.
        /// </summary>
        private void DeploySecondaryIStaircaseSweepChannel(AgService.SmuDescriptor smu)
        {
        	AgPrim.SecondaryIvSweepSetup sSetup = function.Sweep.Secondary;
            sSetup.ISweep.SmuDscr = CreateOmnipotent();
            try
            {
                sSetup.ISweep.Enabled = true;
                sSetup.Sweep = sSetup.ISweep;
                sSetup.ISweep.Pulsed = false;
            }
            finally { sSetup.ISweep.SmuDscr = smu; }
            AdjustBiasToSecondaryISweep();
            SwitchToVMonitor(smu);
        }
        
        /// <summary>
        /// Pulsed secondary current: ISweep and IPulse share the placeholder, and the pulse is
        /// associated with the secondary sweep.
        /// </summary>
        private void DeploySecondaryIPulseSweepChannel(AgService.SmuDescriptor smu)
        {
        	AgPrim.SecondaryIvSweepSetup sSetup = function.Sweep.Secondary;
            AgPrim.SmuIvPulseSetup pulse = function.Pulse;
            sSetup.ISweep.SmuDscr = pulse.IPulse.SmuDscr = CreateOmnipotent();
            try
            {
                sSetup.ISweep.Enabled = true;
                sSetup.Sweep = sSetup.ISweep;
                sSetup.ISweep.Pulsed = true;
                pulse.Pulse = pulse.IPulse;
                sSetup.ISweep.Associate(pulse.IPulse);
            }
            finally { sSetup.ISweep.SmuDscr = pulse.IPulse.SmuDscr = smu; }
            AdjustBiasToSecondaryISweep();
            SwitchToVMonitor(smu);
        }

        /// <summary>
        /// Enables and selects the secondary voltage sweep without pulsing, then switches the
        /// monitor to current.
        /// </summary>
        private void DeploySecondaryVStaircaseSweepChannel(AgService.SmuDescriptor smu)
        {
        	AgPrim.SecondaryIvSweepSetup sSetup = function.Sweep.Secondary;
            sSetup.VSweep.SmuDscr = CreateOmnipotent();
            try
            {
                sSetup.VSweep.Enabled = true;
                sSetup.Sweep = sSetup.VSweep;
                sSetup.VSweep.Pulsed = false;
            }
            finally { sSetup.VSweep.SmuDscr = smu; }
            AdjustBiasToSecondaryVSweep();
            SwitchToIMonitor(smu);
        }
        
        /// <summary>
        /// Pulsed secondary voltage: VSweep and VPulse share the placeholder, and VPulse is
        /// selected and associated.
        /// </summary>
        private void DeploySecondaryVPulseSweepChannel(AgService.SmuDescriptor smu)
        {
        	AgPrim.SecondaryIvSweepSetup sSetup = function.Sweep.Secondary;
            AgPrim.SmuIvPulseSetup pulse = function.Pulse;
            sSetup.VSweep.SmuDscr = pulse.VPulse.SmuDscr = CreateOmnipotent();
            try
            {
                sSetup.VSweep.Enabled = true;
                sSetup.Sweep = sSetup.VSweep;
                sSetup.VSweep.Pulsed = true;
                pulse.Pulse = pulse.VPulse;
                sSetup.VSweep.Associate(pulse.VPulse);
            }
            finally { sSetup.VSweep.SmuDscr = pulse.VPulse.SmuDscr = smu; }
            AdjustBiasToSecondaryVSweep();
            SwitchToIMonitor(smu);
        }

        /// <summary>
        /// Makes the secondary SMU's bias, if any, dependent on the secondary current sweep,
        /// copying its start and compliance values and scripts.
        /// </summary>
        private void AdjustBiasToSecondaryISweep()
        {
            SmuSecondaryISweepScript iSwp = function.Sweep.Secondary.ISweep;
            SmuIvBiasScript bias = FindBiasFor(iSwp.SmuDscr);
            if (bias != null)
            {
                bias.SmuDscr = CreateOmnipotent();
                try
                {
                    bias.ClearPulsed();
                    bias.Dependent = true;
                    bias.InCommonMode = false;
                    bias.Bias = bias.IBias;
                    bias.IBias.Source = iSwp.Start;
                    bias.IBias.SourceScript = iSwp.StartScript;
                    bias.IBias.Compliance = iSwp.Compliance;
                    bias.IBias.ComplianceScript = iSwp.ComplianceScript;
                    iSwp.Associate(bias.IBias);
                }
                finally { bias.SmuDscr = iSwp.SmuDscr; }
            }
        }

        /// <summary>
        /// Voltage counterpart for the secondary sweep.
        /// </summary>
        private void AdjustBiasToSecondaryVSweep()
        {
            SmuSecondaryVSweepScript vSwp = function.Sweep.Secondary.VSweep;
            SmuIvBiasScript bias = FindBiasFor(vSwp.SmuDscr);
            if (bias != null)
            {
                bias.SmuDscr = CreateOmnipotent();
                try
                {
                    bias.ClearPulsed();
                    bias.Dependent = true;
                    bias.InCommonMode = false;
                    bias.Bias = bias.VBias;
                    bias.VBias.Source = vSwp.Start;
                    bias.VBias.SourceScript = vSwp.StartScript;
                    bias.VBias.Compliance = vSwp.Compliance;
                    bias.VBias.ComplianceScript = vSwp.ComplianceScript;
                    vSwp.Associate(bias.VBias);
                }
                finally { bias.SmuDscr = vSwp.SmuDscr; }
            }
        }
        
        /// <summary>
        /// Handles SMU entries with the Constant function, and every SPGU entry whose unit has a
        /// bias setup; entries without a bias setup are skipped. The bias setup's unit is rewritten
        /// to the assignment's unit before the mode is deployed. Finally the SPGU setups are
        /// aligned with the bias sequence.
        /// </summary>
        private void DeployBiasChannels()
        {
            foreach (IvSweepChannelAssignment asgn in assignments)
            {
                AgService.SmuDescriptor smu = asgn.Unit as AgService.SmuDescriptor;
                if (smu != null)
                {
                    // Sweep roles are skipped because their bias setups were already made
                    // dependent by the sweep deploy steps.
                    if (!asgn.Function.Equals(IvSweepSmuChannelAssignment.OutputFunction.Constant))
                        continue;
                    AgPrim.SmuIvBiasSetup b = FindBiasFor(smu);
                    if (b == null) continue;
                    b.SmuDscr = smu;
                    if (asgn.Mode.Equals(IvSweepSmuChannelAssignment.OpMode.I))
                        DeployIStepBiasChannel(b);
                    else if (asgn.Mode.Equals(IvSweepSmuChannelAssignment.OpMode.IPulse))
                        DeployIPulseBiasChannel(b);
                    else if (asgn.Mode.Equals(IvSweepSmuChannelAssignment.OpMode.V))
                        DeployVStepBiasChannel(b);
                    else if (asgn.Mode.Equals(IvSweepSmuChannelAssignment.OpMode.VPulse))
                        DeployVPulseBiasChannel(b);
                    else if (asgn.Mode.Equals(IvSweepSmuChannelAssignment.OpMode.Common))
                        DeployCommonModeChannel(b);
                    else
                        throw new InvalidOperationException();
                }
                AgService.SpguDescriptor spgu = asgn.Unit as AgService.SpguDescriptor;
                if (spgu != null)
                {
                    AgPrim.SpguVBiasSetup b = FindBiasFor(spgu);
                    if (b != null)
                    {
                        b.SpguDscr = spgu;
                        // VPulse is the only SPGU mode deployed; any other throws
                        // InvalidOperationException.
                        if (asgn.Mode.Equals(IvSweepSpguChannelAssignment.OpMode.VPulse))
                            DeployVPulseModeChannel(b);
                        else
                            throw new InvalidOperationException();
                    }
                }
            }
            function.Spgu.Align(function.Bias);
        }
        
        /// <summary>
        /// Independent, non-pulsed current bias; the monitor is switched to voltage because the
        /// channel forces current.
        /// </summary>
        private void DeployIStepBiasChannel(AgPrim.SmuIvBiasSetup setup)
        {
            setup.Dependent = false;
            setup.InCommonMode = false;
            setup.Bias = setup.IBias;
            setup.IBias.Pulsed = false;
            SwitchToVMonitor(setup.IBias.SmuDscr);
        }
        
        /// <summary>
        /// Pulsed current bias: the shared pulse setup is pointed at this SMU, IPulse is selected
        /// and bound to the bias. The at-most-one-pulsed-SMU check keeps this from competing with a
        /// pulsed sweep.
        /// </summary>
        private void DeployIPulseBiasChannel(AgPrim.SmuIvBiasSetup setup)
        {
            setup.Dependent = false;
            setup.InCommonMode = false;
            setup.Bias = setup.IBias;
            setup.IBias.Pulsed = true;
            AgService.SmuDescriptor smu = setup.IBias.SmuDscr;
            AgPrim.SmuIvPulseSetup pulse = function.Pulse;
            pulse.IPulse.SmuDscr = smu;
            pulse.Pulse = pulse.IPulse;
            setup.IBias.Associate(pulse.IPulse);
            SwitchToVMonitor(smu);
        }

        /// <summary>
        /// Independent, non-pulsed voltage bias with a current monitor.
        /// </summary>
        private void DeployVStepBiasChannel(AgPrim.SmuIvBiasSetup setup)
        {
            setup.Dependent = false;
            setup.InCommonMode = false;
            setup.Bias = setup.VBias;
            setup.VBias.Pulsed = false;
            SwitchToIMonitor(setup.VBias.SmuDscr);
        }
        
        /// <summary>
        /// Pulsed voltage bias: VPulse is pointed at this SMU and bound to the bias, and the
        /// monitor is switched to current.
        /// </summary>
        private void DeployVPulseBiasChannel(AgPrim.SmuIvBiasSetup setup)
        {
            setup.Dependent = false;
            setup.InCommonMode = false;
            setup.Bias = setup.VBias;
            setup.VBias.Pulsed = true;
            AgService.SmuDescriptor smu = setup.VBias.SmuDscr;
            AgPrim.SmuIvPulseSetup pulse = function.Pulse;
            pulse.VPulse.SmuDscr = smu;
            pulse.Pulse = pulse.VPulse;
            setup.VBias.Associate(pulse.VPulse);
            SwitchToIMonitor(smu);
        }

        /// <summary>
        /// Common mode only sets the flags and leaves the selected Bias as it was; the monitor is
        /// switched to current using VBias's unit.
        /// </summary>
        private void DeployCommonModeChannel(AgPrim.SmuIvBiasSetup setup)
        {
            setup.Dependent = false;
            setup.InCommonMode = true;
            SwitchToIMonitor(setup.VBias.SmuDscr);
        }
        
        /// <summary>
        /// SPGU pulse channels are made independent, with sampling and simultaneous output turned
        /// off.
        /// </summary>
        private void DeployVPulseModeChannel(AgPrim.SpguVBiasSetup setup)
        {
            setup.Dependent = false;
            setup.Bias.Sampling = false;
            setup.Bias.Simultaneous = false;
        }

        /// <summary>
        /// Does nothing when the SMU has no monitor setup; otherwise it rewrites the unit and
        /// selects the current monitor.
        /// </summary>
        private void SwitchToIMonitor(AgService.SmuDescriptor smu)
        {
            AgPrim.SmuIvMonitorSetup monitorSetup = FindMonitorFor(smu);
            if (monitorSetup != null)
            {
                monitorSetup.SmuDscr = smu;   
                monitorSetup.Monitor = monitorSetup.IMonitor;
            }
        }

        /// <summary>
        /// Voltage-monitor counterpart; used for channels that force current.
        /// </summary>
        private void SwitchToVMonitor(AgService.SmuDescriptor smu)
        {
            AgPrim.SmuIvMonitorSetup monitorSetup = FindMonitorFor(smu);
            if (monitorSetup != null)
            {
                monitorSetup.SmuDscr = smu;   
                monitorSetup.Monitor = monitorSetup.VMonitor;
            }
        }

        /// <summary>
        /// Builds the SMU candidate set by appending VSU, VMU and GNDU descriptors to the SMU set
        /// from the configuration map. It is called on every count read, add and query.
        /// </summary>
        private AgService.SmuDescriptorSet GetConcreteSmus()
        {
            AgService.SmuDescriptorSet phys = Context.Configuration.Map.GetSmuDescriptors();
            AgService.SmuDescriptorSet vsus = Context.Configuration.Map.GetVsuDescriptors();
            for (int index = 0; index < vsus.Count; index++)
                phys.Add(vsus[index]);
            AgService.SmuDescriptorSet vmus = Context.Configuration.Map.GetVmuDescriptors();
            for (int index = 0; index < vmus.Count; index++)
                phys.Add(vmus[index]);
            AgService.SmuDescriptorSet gndus = Context.Configuration.Map.GetGnduDescriptors();
            for (int index = 0; index < gndus.Count; index++)
                phys.Add(gndus[index]);
            return phys;
        }

        /// <summary>
        /// Returns the candidate units not used by any assignment, except that a unit equal to the
        /// argument is kept. AddSmu passes null.
        /// </summary>
        private AgService.SmuDescriptorSet GetIdleSmus(AgService.SmuDescriptor unit)
        {
            AgService.SmuDescriptorSet idles = GetConcreteSmus();
            foreach (IvSweepChannelAssignment asgn in assignments)
                if (!asgn.Unit.Equals(unit))
                    idles.Remove(asgn.Unit);
            return idles;
        }

        /// <summary>
        /// Query given to SMU assignments: the configured candidates, plus the given unit when it
        /// is non-virtual and absent from the configuration map, so an entry's current unit can
        /// appear among its choices.
        /// </summary>
        private AgService.SmuDescriptorSet GetConcreteSmus(AgService.SmuDescriptor unit)
        {
            AgService.SmuDescriptorSet concretes = GetConcreteSmus();
            if (unit != null && concretes.IndexOf(unit) < 0
                && !(unit.Qualifier is AgService.IVirtualSmuQualifier))
                concretes.Add(unit);
            return concretes;
        }

        /// <summary>
        /// Same idle filtering as GetIdleSmus, over the configured SPGU descriptors.
        /// </summary>
        private AgService.SpguDescriptorSet GetIdleSpgus(AgService.SpguDescriptor unit)
        {
            AgService.SpguDescriptorSet idles = Context.Configuration.Map.GetSpguDescriptors();
            foreach (IvSweepChannelAssignment asgn in assignments)
                if (!asgn.Unit.Equals(unit))
                    idles.Remove(asgn.Unit);
            return idles;
        }

        /// <summary>
        /// Same as the SMU query, for SPGUs and the virtual SPGU qualifier.
        /// </summary>
        private AgService.SpguDescriptorSet GetConcreteSpgus(AgService.SpguDescriptor unit)
        {
            AgService.SpguDescriptorSet concretes = Context.Configuration.Map.GetSpguDescriptors();
            if (unit != null && concretes.IndexOf(unit) < 0
                && !(unit.Qualifier is AgService.IVirtualSpguQualifier))
                concretes.Add(unit);
            return concretes;
        }

        /// <summary>
        /// In C# the % operator keeps the dividend's sign, so a negative result is shifted up by
        /// Count. With Count 4: 7 gives 3, -2 gives 2, -5 gives -1 and then 3. Count is at least 1
        /// when Move calls this, because the entry was found.
        /// </summary>
        private int CirculateIndex(int index)
        {
            index %= assignments.Count;
            return index >= 0 ? index : assignments.Count + index;
        }

        /// <summary>
        /// Returns null when the unit is not in the bias sequence or its entry is not an SMU bias
        /// script.
        /// </summary>
        private SmuIvBiasScript FindBiasFor(AgService.SmuDescriptor smu)
        {
        	AgPrim.BiasSetupSequence seq = function.Bias.Sequence;
            int index = seq.IndexOf(smu);
            return index < 0 ? null : seq[index] as SmuIvBiasScript;
        }

        /// <summary>
        /// SPGU overload: returns null when the unit has no bias entry or the entry is not an SPGU
        /// voltage bias script.
        /// </summary>
        private SpguVBiasScript FindBiasFor(AgService.SpguDescriptor spgu)
        {
            AgPrim.BiasSetupSequence seq = function.Bias.Sequence;
            int index = seq.IndexOf(spgu);
            return index < 0 ? null : seq[index] as SpguVBiasScript;
        }

        /// <summary>
        /// Returns null when the SMU has no entry or the entry is not an SMU IV monitor.
        /// </summary>
        private AgPrim.SmuIvMonitorSetup FindMonitorFor(AgService.SmuDescriptor smu)
        {
            AgPrim.MonitorSetupSequence seq = function.Monitor.Sequence;
            int index = seq.IndexOf(smu);
            return index < 0 ? null : seq[index] as AgPrim.SmuIvMonitorSetup;
        }

        /// <summary>
        /// Returns the first SMU entry with an equal unit; SPGU entries are ignored even if their
        /// unit is equal.
        /// </summary>
        private IvSweepSmuChannelAssignment FindSmuAssignmentFor(IDescriptor unit)
        {
            foreach (IvSweepChannelAssignment asgn in assignments)
            {
                IvSweepSmuChannelAssignment smuAsgn = asgn as IvSweepSmuChannelAssignment;
                if (smuAsgn != null && smuAsgn.Unit.Equals(unit))
                    return smuAsgn;
            }
            return null;
        }

        /// <summary>
        /// SPGU counterpart: the first SPGU entry whose unit is equal, or null.
        /// </summary>
        private IvSweepSpguChannelAssignment FindSpguAssignmentFor(IDescriptor unit)
        {
            foreach (IvSweepChannelAssignment asgn in assignments)
            {
                IvSweepSpguChannelAssignment spguAsgn = asgn as IvSweepSpguChannelAssignment;
                if (spguAsgn != null && spguAsgn.Unit.Equals(unit))
                    return spguAsgn;
            }
            return null;
        }

        /// <summary>
        /// Returns the first SMU entry holding the role; after VerifyOutputFunctionConsistency, at
        /// most one entry holds each sweep role.
        /// </summary>
        private IvSweepSmuChannelAssignment FindSmuAssignmentForFunction(IDescriptor func)
        {
            foreach (IvSweepChannelAssignment asgn in assignments)
            {
                IvSweepSmuChannelAssignment smuAsgn = asgn as IvSweepSmuChannelAssignment;
                if (smuAsgn != null && smuAsgn.Function.Equals(func))
                    return smuAsgn;
            }
            return null;
        }
        
        /// <summary>
        /// Returns null when neither the primary start nor the synchronous offset or ratio has a
        /// script, so the bias keeps only its numeric source. Otherwise each part is its script or
        /// its value as text, bracketed and joined as offset + start * ratio. Example: offset 0.5
        /// with no script, start script Vs, ratio 2 with no script gives (0.5)+(Vs)*(2).
        /// </summary>
        private string CreateSyncISweepStartScript()
        {
            SmuPrimaryISweepScript primary = function.Sweep.Primary.ISweep;
            SmuSynchronousISweepScript sync = primary.Synchronous;
            if (primary.StartScript == null && sync.OffsetScript == null && sync.RatioScript == null)
                return null;
            return Concatenate(Bracket(sync.OffsetScript == null ?
                    sync.Offset.ToString() : sync.OffsetScript),
                "+",
                Bracket(primary.StartScript == null ?
                    primary.Start.ToString() : primary.StartScript),
                "*",
                Bracket(sync.RatioScript == null ?
                    sync.Ratio.ToString() : sync.RatioScript));
        }

        /// <summary>
        /// Voltage counterpart, built from the primary VSweep and its synchronous offset and ratio.
        /// </summary>
        private string CreateSyncVSweepStartScript()
        {
            SmuPrimaryVSweepScript primary = function.Sweep.Primary.VSweep;
            SmuSynchronousVSweepScript sync = primary.Synchronous;
            if (primary.StartScript == null && sync.OffsetScript == null && sync.RatioScript == null)
                return null;
            return Concatenate(Bracket(sync.OffsetScript == null ?
                    sync.Offset.ToString() : sync.OffsetScript),
                "+",
                Bracket(primary.StartScript == null ?
                    primary.Start.ToString() : primary.StartScript),
                "*",
                Bracket(sync.RatioScript == null ?
                    sync.Ratio.ToString() : sync.RatioScript));
        }
        #endregion

        #region Static methods

        /// <summary>
        /// Virtual SMU numbered from 1, so package index 0 maps to CreateVirtual(1).
        /// </summary>
        private static AgService.SmuDescriptor CreateSmuDescriptor(int index)
        {
            return AgService.SmuDescriptor.CreateVirtual(index + 1);
        }

        /// <summary>
        /// Virtual SPGU numbered index+1, as for SMUs.
        /// </summary>
        private static AgService.SpguDescriptor CreateSpguDescriptor(int index)
        {
            return AgService.SpguDescriptor.CreateVirtual(index + 1);
        }

        /// <summary>
        /// A virtual SMU descriptor created without a number; the deploy and adjust steps hold it
        /// temporarily before restoring the real unit.
        /// </summary>
        private static AgService.SmuDescriptor CreateOmnipotent()
        {
            return AgService.SmuDescriptor.CreateVirtual();
        }

        /// <summary>
        /// The parentheses keep each part's own operators grouped: a start script a-b becomes (a-b)
        /// before it is multiplied by the ratio.
        /// </summary>
        private static string Bracket(string script)
        {
            return Concatenate("(", script, ")");
        }

        /// <summary>
        /// Joins the tokens in order; an empty array yields an empty string.
        /// </summary>
        private static string Concatenate(params string[] tokens)
        {
            string script = string.Empty;
            for (int index = 0; index < tokens.Length; index++)
                script += tokens[index];
            return script;
        }
        #endregion
    }
}
