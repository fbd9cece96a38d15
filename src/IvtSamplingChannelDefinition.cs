/*
 * Keeps an ordered list of SMU and SPGU channel assignments for one I/V-t sampling function and
 * keeps it in step with that function's port, bias, monitor and SPGU setup sequences. The list is
 * built from the port sequence and given modes from the bias setups when the function is bound
 * (constructor or Define), or rebuilt from a parameter package by Unpack. AssignChannels is the
 * outgoing path: it checks that at least one SMU exists and that all SPGUs share one mode,
 * resolves each unit, moves setups from changed units to their new ones, then reorders and trims
 * the setup sequences and sets each bias and monitor for its channel's mode. Every assignment gets
 * a query delegate bound to this instance, so its list of concrete units comes from this
 * instance's Context.
 */
using System;
using System.Collections;
using Agilent.B1500.DataModels;
using Agilent.B1500.Nls;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Transport;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Ag = Agilent.B1500.Instrumentation.Models.ValraNix;
using AgService = Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using AgPrim = Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    /// <summary>
    /// Sampling channel definition primitive: the channels (unit, I/V names, mode) of an I/V-t
    /// sampling function, read from and deployed onto its port, bias and monitor setups.
    /// </summary>
    public class IvtSamplingChannelDefinition : Instrumentation.Models.ValraNix.Primitives.Setup,
        IIvtSamplingChannelDefinition
    {
        // --- FIELDS ---

        private IvtSamplingScriptFunction function;
        /// <summary>
        /// Holds only IvtSamplingChannelAssignment items (SMU or SPGU subclasses); position in this
        /// list is the channel index used by Pack, Unpack and SecureSetupSequences.
        /// </summary>
        private ArrayList assignments;
        /// <summary>
        /// Its names are checked against every assignment's data names in AssertChannelUniqueness,
        /// and it is re-associated with the sampling and monitor setups whenever the function
        /// changes.
        /// </summary>
        private IvtSamplingOptionalDataSymbolDefinition optDataSymDef;

        // --- CONSTRUCTORS ---

        public IvtSamplingChannelDefinition(Ag.Primitives.ISetupContext context,
            IvtSamplingScriptFunction function)
            : base(context)
        {
            Throw.ForNull(function);
            this.function = function;
            // The list must exist before ResetAssignments, which clears and refills it from the
            // function's port sequence.
            assignments = new ArrayList();
            optDataSymDef = new IvtSamplingOptionalDataSymbolDefinition(function.Sampling, function.Monitor);
            ResetAssignments();
        }

        /// <summary>
        /// Copy constructor. The assignments are cloned one by one and their SMU/SPGU queries are
        /// rebound to this instance; the copy still refers to the source's function until Define.
        /// </summary>
        protected IvtSamplingChannelDefinition(IvtSamplingChannelDefinition x)
            : base(x)
        {
            // The function reference is shared with the source, not cloned, so both instances edit
            // the same setup sequences until one of them is bound elsewhere by Define.
            this.function = x.function;
            assignments = new ArrayList();
            for (int index = 0; index < x.assignments.Count; index++)
            {
                // Cloning each item keeps edits to the copy's channels from reaching the source's
                // assignments.
                IvtSamplingChannelAssignment assignment =
                    (IvtSamplingChannelAssignment) ((IvtSamplingChannelAssignment) x.assignments[index]).Clone();
                // The clone's query would still call the source's GetConcreteSmus or
                // GetConcreteSpgus, so it is replaced with one that uses this instance's Context.
                IvtSamplingSmuChannelAssignment smuAsgn = assignment as IvtSamplingSmuChannelAssignment;
                if (smuAsgn != null)
                    smuAsgn.SetSmuQuery(new IvtSamplingSmuChannelAssignment.SmuQuery(GetConcreteSmus));
                IvtSamplingSpguChannelAssignment spguAsgn = assignment as IvtSamplingSpguChannelAssignment;
                if (spguAsgn != null)
                    spguAsgn.SetSpguQuery(new IvtSamplingSpguChannelAssignment.SpguQuery(GetConcreteSpgus));
                assignments.Add(assignment);
            }
            // Associate uses this.function, set above to the source's function, so the clone
            // points at the same sampling and monitor setups as the source.
            optDataSymDef = (IvtSamplingOptionalDataSymbolDefinition) x.optDataSymDef.Clone();
            optDataSymDef.Associate(function.Sampling, function.Monitor);
        }

        // --- PUBLISHED PROPERTIES ---

        public int Count
        {
            get { return assignments.Count; }
        }

        public IvtSamplingOptionalDataSymbolDefinition OptDataSymDef
        {
            get { return optDataSymDef; }
        }

        /// <summary>
        /// Explicit interface member; it forwards to the typed indexer below, so both return the
        /// same object.
        /// </summary>
        IIvtSamplingChannelAssignment IIvtSamplingChannelDefinition.this[int index]
        {
            get { return this[index]; }
        }

        public IvtSamplingChannelAssignment this[int index]
        {
            // The ArrayList indexer throws ArgumentOutOfRangeException for an index below zero or
            // not below Count.
            get { return (IvtSamplingChannelAssignment) assignments[index]; }
        }

        // --- PUBLISHED METHODS ---

        public override object Clone()
        {
            // Runs the copy constructor, which gives the copy its own assignments and optional
            // data symbol definition.
            return new IvtSamplingChannelDefinition(this);
        }

        /// <summary>
        /// Binds this definition to the function. The same function keeps the current
        /// assignments; another one rebuilds them from its setups.
        /// </summary>
        public IvtSamplingChannelDefinition Define(IvtSamplingScriptFunction function)
        {
            Throw.ForNull(function);
            // The casts to object force a reference comparison, so an equal but distinct function
            // still counts as a different one and triggers a rebuild.
            if ((object) function != (object) this.function)
            {
                this.function = function;
                // Re-associating before ResetAssignments keeps the optional data symbols tied to
                // the new function's sampling and monitor setups.
                optDataSymDef.Associate(function.Sampling, function.Monitor);
                ResetAssignments();
            }
            return this;
        }

        /// <summary>
        /// Writes each assignment back onto its port script without the checks and setup moves done
        /// by AssignChannels.
        /// </summary>
        public void SyncPortScripts()
        {
            for (int index = 0; index < Count; index++)
                this[index].SyncPortScript();
        }

        /// <summary>
        /// Reassigns the channels (see AssignChannels()).
        /// </summary>
        public override void SetUp()
        {
            AssignChannels();
        }

        /// <summary>
        /// Checks the channels and deploys them onto the function's port, bias and monitor setups.
        /// </summary>
        public void AssignChannels()
        {
            // Both checks run before any unit is resolved, so an empty list, a list without an
            // SMU, or mixed SPGU modes throws before anything is changed.
            ThrowForNoSmuAssignment();
            VerifySpguChannelsModeConsistency();
            // Units must be resolved before Deploy, which places port, bias and monitor entries by
            // each assignment's Unit.
            AssignUnits();
            Deploy();
        }

        /// <summary>
        /// As AssignChannels(), with the unit scripts evaluated in the context first.
        /// </summary>
        public void AssignChannels(IScriptContext context)
        {
            ThrowForNoSmuAssignment();
            VerifySpguChannelsModeConsistency();
            // Same order as the overload above; only the way units are resolved differs.
            AssignUnits(context);
            Deploy();
        }

        public void Pack(IParameterPack package)
        {
            Throw.ForNull(package);
            // Each channel is written under its list index, so Unpack rebuilds the channels in the
            // same order.
            for (int index = 0; index < assignments.Count; index++)
            {
                // Only SMU and SPGU assignments get a "Channel.UnitType"; Unpack reads a missing
                // type as SMU.
                if (assignments[index] is IvtSamplingSmuChannelAssignment)
                    package.AddParameter("Channel.UnitType", index, "SMU");
                else if (assignments[index] is IvtSamplingSpguChannelAssignment)
                    package.AddParameter("Channel.UnitType", index, "SPGU");
                ((IvtSamplingChannelAssignment) assignments[index]).Pack(package, index);
            }
            // Written after all channels, and read back by Unpack after all channels too.
            optDataSymDef.Pack(package);
        }

        /// <summary>
        /// Rebuilds the port sequence and the assignments from the package. A channel without
        /// "Channel.UnitType" is an SMU; each channel starts on a virtual unit numbered index+1.
        /// </summary>
        public void Unpack(IParameterPack package, IParameterTranslatorSet translators)
        {
            Throw.ForNull(package);
            // Only the number of "Channel.Unit" entries is used: with three entries, channels 0, 1
            // and 2 are read by position, whatever index values the entries hold.
            int[] indices = package.Parameters.IndicesOf("Channel.Unit");
            PortScriptSequence seq = function.Port.Sequence;
            // The port sequence and the list are emptied first, so the package alone defines the
            // channels; an empty package leaves both empty.
            seq.Clear();
            assignments.Clear();
            for (int index = 0; index < indices.Length; index++)
            {
                // Stays empty when the parameter is absent, and any value other than "SPGU" falls
                // through to the SMU branch.
                string unitType = string.Empty;
                Parameter param = package.Parameters["Channel.UnitType", index];
                if (param != null)
                    param.GetValue(ref unitType);
                // Example: for channel 1 with type "SPGU", a port script on virtual SPGU 2 is
                // added, then the assignment reads its own values from the package at index 1.
                if (unitType == "SPGU")
                {
                    SpguPortScript scr = (SpguPortScript) seq.Add(CreateSpguDescriptor(index));
                    IvtSamplingSpguChannelAssignment asgn = (IvtSamplingSpguChannelAssignment)
                        new IvtSamplingSpguChannelAssignment(scr).Unpack(package, index, translators);
                    // The query is set after Unpack returns, so it is bound to this instance, as
                    // in BuildAssignments.
                    asgn.SetSpguQuery(new IvtSamplingSpguChannelAssignment.SpguQuery(GetConcreteSpgus));
                    assignments.Add(asgn);
                }
                else
                {
                    SmuPortScript scr = (SmuPortScript) seq.Add(CreateSmuDescriptor(index));
                    IvtSamplingSmuChannelAssignment asgn = (IvtSamplingSmuChannelAssignment)
                        new IvtSamplingSmuChannelAssignment(scr).Unpack(package, index, translators);
                    asgn.SetSmuQuery(new IvtSamplingSmuChannelAssignment.SmuQuery(GetConcreteSmus));
                    assignments.Add(asgn);
                }
            }
            // Read after the channels, in the same order Pack wrote them.
            optDataSymDef.Unpack(package);
        }

        // --- PRIVATE METHODS ---

        private void RecallUnits()
        {
            // Used only in the context overload of AssignUnits, to restore the previous units when
            // a uniqueness or consistency check fails.
            foreach (IvtSamplingChannelAssignment asgn in assignments)
                asgn.RecallUnit();
        }

        /// <summary>
        /// One assignment per port, then the bias setups give each its mode.
        /// </summary>
        private void ResetAssignments()
        {
            // Modes come from the bias sequence, so the assignments must exist first for
            // FindSmuAssignmentFor and FindSpguAssignmentFor to match them.
            BuildAssignments();
            AssignBiasChannels();
        }

        private void BuildAssignments()
        {
            // Any earlier assignments are dropped; the port sequence alone decides the new list
            // and its order.
            assignments.Clear();
            AgPrim.PortSetupSequence seq = function.Port.Sequence;
            // Port entries that are neither SmuPortScript nor SpguPortScript get no assignment, so
            // Count can be smaller than the port sequence.
            for (int index = 0; index < seq.Count; index++)
            {
                SmuPortScript scr1 = seq[index] as SmuPortScript;
                if (scr1 != null)
                {
                    IvtSamplingSmuChannelAssignment asgn1 = new IvtSamplingSmuChannelAssignment(scr1);
                    asgn1.SetSmuQuery(new IvtSamplingSmuChannelAssignment.SmuQuery(GetConcreteSmus));
                    assignments.Add(asgn1);
                }
                SpguPortScript scr2 = seq[index] as SpguPortScript;
                if (scr2 != null)
                {
                    IvtSamplingSpguChannelAssignment asgn2 = new IvtSamplingSpguChannelAssignment(scr2);
                    asgn2.SetSpguQuery(new IvtSamplingSpguChannelAssignment.SpguQuery(GetConcreteSpgus));
                    assignments.Add(asgn2);
                }
            }
        }

        private void AssignBiasChannels()
        {
            // Bias setups whose unit has no matching assignment are skipped and leave no mode set.
            AgPrim.BiasSetupSequence seq = function.Bias.Sequence;
            for (int index = 0; index < seq.Count; index++)
            {
                AgPrim.SmuIvBiasSetup setup1 = seq[index] as AgPrim.SmuIvBiasSetup;
                if (setup1 != null)
                {
                    IvtSamplingSmuChannelAssignment asgn1 = FindSmuAssignmentFor(setup1.Bias.SmuDscr);
                    if (asgn1 == null) continue;
                    // Common mode is tested first, so a setup in common mode becomes Common
                    // whichever of IBias or VBias is the active bias.
                    if (setup1.InCommonMode)
                        asgn1.Mode = IvtSamplingSmuChannelAssignment.OpMode.Common;
                    else if (ReferenceEquals(setup1.Bias, setup1.IBias))
                        asgn1.Mode = IvtSamplingSmuChannelAssignment.OpMode.I;
                    else if (ReferenceEquals(setup1.Bias, setup1.VBias))
                        asgn1.Mode = IvtSamplingSmuChannelAssignment.OpMode.V;
                    else
                        throw new InvalidOperationException();
                }
                // A setup that is neither an SMU I/V bias nor an SPGU V bias is ignored.
                AgPrim.SpguVBiasSetup setup2 = seq[index] as AgPrim.SpguVBiasSetup;
                if (setup2 != null)
                {
                    IvtSamplingSpguChannelAssignment asgn2 = FindSpguAssignmentFor(setup2.Bias.SpguDscr);
                    if (asgn2 != null)
                    {
                        // The only SPGU mode is VPulse; an SPGU bias whose active bias is not its
                        // pulse bias throws.
                        if (ReferenceEquals(setup2.Bias, setup2.PulseBias))
                            asgn2.Mode = IvtSamplingSpguChannelAssignment.OpMode.VPulse;
                        else
                            throw new InvalidOperationException();
                    }
                }
            }
        }

        private void ThrowForNoSmuAssignment()
        {
            // Returns at the first SMU assignment found; an empty list or one holding only SPGUs
            // throws.
            for (int index = 0; index < assignments.Count; index++)
                if (assignments[index] is IvtSamplingSmuChannelAssignment)
                    return;
            throw new NoSmuAssignedException();
        }

        /// <summary>
        /// All SPGU channels must share one mode; the first SPGU found sets it.
        /// </summary>
        private void VerifySpguChannelsModeConsistency()
        {
            // Stays null until the first SPGU, so a list without SPGUs passes; modes are compared
            // with Equals, not by reference.
            IDescriptor mode = null;
            foreach (IvtSamplingChannelAssignment asgn in assignments)
            {
                if (asgn is IvtSamplingSpguChannelAssignment)
                {
                    if (mode == null)
                        mode = asgn.Mode;
                    else if (!asgn.Mode.Equals(mode))
                        throw new SpguModeInconsistencyException();
                }
            }
        }

        private void AssignUnits()
        {
            foreach (IvtSamplingChannelAssignment asgn in assignments)
            {
                // Verify runs before SymbolizeUnit for each assignment, so an invalid assignment
                // throws before its unit is symbolized.
                asgn.Verify();
                asgn.SymbolizeUnit();
            }
            // Both checks need every unit resolved, so they run only after the loop has finished.
            AssertChannelUniqueness();
            AssertChannelConsistency();
            // Runs only when both checks pass; until then ports and setups keep their old units.
            SyncPortsAndUpdateUnits();
        }

        private void AssignUnits(IScriptContext context)
        {
            // All units are checked against the context before any of them is evaluated, so an
            // invalid descriptor throws before any assignment has changed.
            foreach (IvtSamplingChannelAssignment asgn in assignments)
            {
                asgn.Verify();
                // TestUnit only reports the unit the context would give; the assignment is not
                // changed until EvaluateUnit in the next loop.
                ResourceDescriptor dscr = asgn.TestUnit(context);
                // A descriptor not found in ResDscrsInCtxt throws
                // InvalidResourceDescriptorException and stops the whole call.
                if (ResDscrsInCtxt.IndexOf(dscr) < 0)
                    throw new AgService.InvalidResourceDescriptorException(dscr);
            }
            foreach (IvtSamplingChannelAssignment asgn in assignments)
                asgn.EvaluateUnit(context);
            // A failed check recalls the previous units before rethrowing.
            try
            {
                AssertChannelUniqueness();
                AssertChannelConsistency();
            }
            catch (NlsException)
            {
                // Only NlsException is caught here; any other exception from the checks leaves the
                // evaluated units in place.
                RecallUnits();
                throw;
            }
            SyncPortsAndUpdateUnits();
        }

        /// <summary>
        /// Writes each assignment back to its port and moves the bias, monitor and SPGU setups
        /// from every changed unit to its new one.
        /// </summary>
        private void SyncPortsAndUpdateUnits()
        {
            // Maps each old unit descriptor to its new one, so the setup sequences below can be
            // retargeted in one pass each.
            Hashtable updates = new Hashtable();
            foreach (IvtSamplingChannelAssignment asgn in assignments)
            {
                // The old descriptor is read before SyncPortScript rewrites the port, since that
                // call may change Port.ResDscr.
                ResourceDescriptor old = asgn.Port.ResDscr;
                asgn.SyncPortScript();
                // Example: a channel moved from SMU1 to SMU3 adds SMU1 → SMU3; an unchanged
                // channel adds nothing, so its setups stay put.
                if (!asgn.Port.ResDscr.Equals(old))
                    updates[old] = asgn.Port.ResDscr;
            }
            // All three updates use the same map, so bias, monitor and SPGU setups follow each
            // unit together.
            UpdateBiasUnitAssignments(updates);
            UpdateMonitorUnitAssignments(updates);
            UpdateSpguUnitAssignments(updates);
        }

        private void AssertChannelUniqueness()
        {
            // Units must differ pairwise, and each assignment's data names must differ from the
            // other assignments' names and from the optional data symbol names.
            string[] datumNames = optDataSymDef.Verify();
            // Verify checks the optional data symbol definition and returns its data names, which
            // each assignment is then tested against.
            for (int i1 = 0; i1 < assignments.Count; i1++)
            {
                IvtSamplingChannelAssignment asgn1 = (IvtSamplingChannelAssignment) assignments[i1];
                for (int i2 = i1 + 1; i2 < assignments.Count; i2++)
                {
                    IvtSamplingChannelAssignment asgn2 = (IvtSamplingChannelAssignment) assignments[i2];
                    // Each pair is compared once: for three assignments the pairs are (0,1), (0,2)
                    // and (1,2); the exception carries the first assignment's unit name.
                    if (asgn2.Unit.Equals(asgn1.Unit))
                        throw new DuplicateChannelUnitException(asgn1.Unit.Name);
                    asgn1.AssertNoDatumNameConfliction(asgn2);
                }
                // Runs once per assignment, including the last one, which the inner loop never
                // reaches as asgn1.
                asgn1.AssertNoDatumNameConfliction(datumNames);
            }
        }

        private void AssertChannelConsistency()
        {
            // Each assignment checks itself; a failure throws from VerifyConsistency and stops at
            // that assignment.
            foreach (IvtSamplingChannelAssignment asgn in assignments)
                asgn.VerifyConsistency();
        }

        private void UpdateBiasUnitAssignments(Hashtable updates)
        {
            AgPrim.BiasSetupSequence seq = function.Bias.Sequence;
            for (int index = 0; index < seq.Count; index++)
            {
                AgPrim.ChannelUnitBiasSetup setup = seq[index];
                // Each setup is looked up by its own descriptor before any change, so a swap (SMU1
                // → SMU2 and SMU2 → SMU1) moves both setups correctly.
                if (setup != null && updates.ContainsKey(setup.ResDscr))
                    setup.ResDscr = updates[setup.ResDscr] as ResourceDescriptor;
            }
            // Later duplicates on one unit are removed; the first occurrence is kept.
            for (int index1 = 0; index1 < seq.Count; index1++)
            {
                // After retargeting, two setups can sit on one unit, such as a moved channel
                // landing on a unit that already had a setup.
                AgPrim.ChannelUnitBiasSetup setup1 = seq[index1];
                if (setup1 != null)
                {
                    for (int index2 = index1 + 1; index2 < seq.Count; index2++)
                    {
                        AgPrim.ChannelUnitBiasSetup setup2 = seq[index2];
                        if (setup2 != null && setup2.ResDscr.Equals(setup1.ResDscr))
                        {
                            seq.Remove(setup2);
                            // Removing shifts the next entry into index2, so stepping back makes
                            // the loop test it too.
                            index2--;
                        }
                    }
                }
            }
        }

        private void UpdateMonitorUnitAssignments(Hashtable updates)
        {
            // Same two passes as for the bias sequence: retarget by the update map, then drop
            // later monitors on the same SMU.
            AgPrim.MonitorSetupSequence seq = function.Monitor.Sequence;
            for (int index = 0; index < seq.Count; index++)
            {
                AgPrim.SmuIvMonitorSetup setup = seq[index] as AgPrim.SmuIvMonitorSetup;
                // Non-SMU monitor setups are skipped in both passes and never removed here.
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
                            // Example: monitors on [SMU1, SMU3, SMU3] remove the entry at 2 and
                            // test the next entry at 2 again.
                            index2--;
                        }
                    }
                }
            }
        }

        private void UpdateSpguUnitAssignments(Hashtable updates)
        {
            // Output impedance and pulse setups are handled separately, each retargeted and then
            // de-duplicated with the first entry per SPGU kept.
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
            // The pulse sequence is retargeted with the same map, so an SPGU's pulse and output
            // impedance setups move together.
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

        private void Deploy()
        {
            // The sequences must be lined up first; DeployBiasChannels and the monitor switches
            // find setups by unit and skip a unit that has none.
            SecureSetupSequences();
            DeployBiasChannels();
        }

        /// <summary>
        /// Lines up the first Count port and bias entries with the assignments, adds a monitor for
        /// each SMU channel, and cuts every surplus entry.
        /// </summary>
        private void SecureSetupSequences()
        {
            AgPrim.PortSetupSequence portSequence = function.Port.Sequence;
            AgPrim.BiasSetupSequence biasSequence = function.Bias.Sequence;
            AgPrim.MonitorSetupSequence monSequence = function.Monitor.Sequence;
            // Example: assignments [A, B] with port sequence [B, C]: A is inserted at 0, giving
            // [A, B, C]; B is already at 1; the trim below leaves [A, B].
            for (int index = 0; index < assignments.Count; index++)
            {
                IvtSamplingChannelAssignment asgn = (IvtSamplingChannelAssignment) assignments[index];
                ResourceDescriptor unit = asgn.Unit;
                // The entry is matched by unit descriptor; a found entry is moved to the channel's
                // position, not copied.
                int index1 = portSequence.IndexOf(unit);
                if (index1 < 0)
                    portSequence.Insert(index, unit);
                else if (index1 != index)
                    portSequence.Move(index1, index);
                // The port entry at this index now holds this unit, so the cast matches the
                // descriptor type and takes the assignment's unit script.
                if (unit is AgService.SmuDescriptor)
                    (portSequence[index] as SmuPortScript).SmuDscrScript = asgn.UnitScript;
                if (unit is AgService.SpguDescriptor)
                    (portSequence[index] as SpguPortScript).SpguDscrScript = asgn.UnitScript;
                // The bias sequence is ordered the same way, so port and bias entry i both belong
                // to channel i.
                int index2 = biasSequence.IndexOf(unit);
                if (index2 < 0)
                    biasSequence.Insert(index, unit);
                else if (index2 != index)
                    biasSequence.Move(index2, index);
                // Monitors are only added, never reordered; SPGU channels get no monitor.
                if (asgn is IvtSamplingSmuChannelAssignment && monSequence.IndexOf(unit) < 0)
                    monSequence.Add(unit);
            }
            // Entries beyond Count belong to no channel once the first Count places are filled, so
            // they are cut.
            if (portSequence.Count > assignments.Count)
                portSequence.RemoveRange(assignments.Count, portSequence.Count - assignments.Count);
            if (biasSequence.Count > assignments.Count)
                biasSequence.RemoveRange(assignments.Count, biasSequence.Count - assignments.Count);
            // The index moves on only when an entry is kept, since RemoveAt shifts the next entry
            // into the same place.
            int index4 = 0;
            // A monitor whose unit no longer belongs to an SMU assignment is removed, including
            // one left on a unit that has moved.
            while (index4 < monSequence.Count)
                if (FindSmuAssignmentFor(monSequence[index4].ResDscr) == null)
                    monSequence.RemoveAt(index4);
                else
                    index4++;
        }

        /// <summary>
        /// Every SMU channel is a constant (sampled) bias in its mode; every SPGU channel is a
        /// pulse bias.
        /// </summary>
        private void DeployBiasChannels()
        {
            // Each channel configures only the bias and monitor found for its own unit.
            foreach (IvtSamplingChannelAssignment asgn in assignments)
            {
                AgService.SmuDescriptor smu = asgn.Unit as AgService.SmuDescriptor;
                if (smu != null)
                {
                    // A unit whose bias entry is missing or is not an SMU I/V bias is skipped and
                    // keeps its current setup.
                    AgPrim.SmuIvBiasSetup b = FindBiasFor(smu);
                    if (b == null) continue;
                    b.SmuDscr = smu;
                    // Modes are tested with Equals in the order I, V, Common; any other mode
                    // throws InvalidOperationException.
                    if (asgn.Mode.Equals(IvtSamplingSmuChannelAssignment.OpMode.I))
                        DeployIBiasChannel(b);
                    else if (asgn.Mode.Equals(IvtSamplingSmuChannelAssignment.OpMode.V))
                        DeployVBiasChannel(b);
                    else if (asgn.Mode.Equals(IvtSamplingSmuChannelAssignment.OpMode.Common))
                        DeployCommonModeChannel(b);
                    else
                        throw new InvalidOperationException();
                }
                AgService.SpguDescriptor spgu = asgn.Unit as AgService.SpguDescriptor;
                if (spgu != null)
                {
                    // A missing or non-SPGU bias entry is skipped, as for SMUs.
                    AgPrim.SpguVBiasSetup b = FindBiasFor(spgu);
                    if (b != null)
                    {
                        b.SpguDscr = spgu;
                        // VPulse is the only accepted SPGU mode; anything else throws
                        // InvalidOperationException.
                        if (asgn.Mode.Equals(IvtSamplingSpguChannelAssignment.OpMode.VPulse))
                            DeployVPulseModeChannel(b);
                        else
                            throw new InvalidOperationException();
                    }
                }
            }
            // The SPGU setups are aligned to the bias sequence once every channel is deployed.
            function.Spgu.Align(function.Bias);
        }

        private void DeployIBiasChannel(AgPrim.SmuIvBiasSetup setup)
        {
            setup.Dependent = false;
            setup.InCommonMode = false;
            setup.Bias = setup.IBias;
            // Only the active bias is marked as sampled; the other bias keeps its own setting.
            setup.IBias.Sampling = true;
            // An SMU forcing current has its voltage monitored; a missing monitor setup is
            // skipped.
            SwitchToVMonitor(setup.IBias.SmuDscr);
        }

        private void DeployVBiasChannel(AgPrim.SmuIvBiasSetup setup)
        {
            setup.Dependent = false;
            setup.InCommonMode = false;
            setup.Bias = setup.VBias;
            setup.VBias.Sampling = true;
            SwitchToIMonitor(setup.VBias.SmuDscr);
        }

        private void DeployCommonModeChannel(AgPrim.SmuIvBiasSetup setup)
        {
            setup.Dependent = false;
            // The active bias is left as it was; only the common-mode flag is set.
            setup.InCommonMode = true;
            // Common-mode and V channels both have their current monitored.
            SwitchToIMonitor(setup.VBias.SmuDscr);
        }

        private void DeployVPulseModeChannel(AgPrim.SpguVBiasSetup setup)
        {
            setup.Dependent = false;
            // A pulse channel is neither sampled nor simultaneous.
            setup.Bias.Sampling = false;
            setup.Bias.Simultaneous = false;
        }

        private void SwitchToIMonitor(AgService.SmuDescriptor smu)
        {
            AgPrim.SmuIvMonitorSetup monitorSetup = FindMonitorFor(smu);
            if (monitorSetup != null)
            {
                monitorSetup.SmuDscr = smu;
                // Picks IMonitor as the active monitor; VMonitor remains but is not the active
                // one.
                monitorSetup.Monitor = monitorSetup.IMonitor;
            }
        }

        private void SwitchToVMonitor(AgService.SmuDescriptor smu)
        {
            AgPrim.SmuIvMonitorSetup monitorSetup = FindMonitorFor(smu);
            if (monitorSetup != null)
            {
                monitorSetup.SmuDscr = smu;
                // Mirror of SwitchToIMonitor: the voltage monitor becomes the active one.
                monitorSetup.Monitor = monitorSetup.VMonitor;
            }
        }

        /// <summary>
        /// Concrete SMUs are the physical SMUs plus the VSU, VMU and GNDU descriptors, in that
        /// order.
        /// </summary>
        private AgService.SmuDescriptorSet GetConcreteSmus()
        {
            // Later groups are added to this set, so the order is physical SMUs, then VSUs, then
            // VMUs, then GNDUs.
            AgService.SmuDescriptorSet phys = Context.Configuration.Map.GetSmuDescriptors();
            AgService.SmuDescriptorSet vsus = Context.Configuration.Map.GetVsuDescriptors();
            // Each group is appended item by item; an empty group adds nothing.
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
        /// A unit that is not in the configuration is still offered if it is not virtual.
        /// </summary>
        private AgService.SmuDescriptorSet GetConcreteSmus(AgService.SmuDescriptor unit)
        {
            AgService.SmuDescriptorSet concretes = GetConcreteSmus();
            // Example: a physical SMU missing from the configuration is appended; a virtual one,
            // or one already present, is not.
            if (unit != null && concretes.IndexOf(unit) < 0
                && !(unit.Qualifier is AgService.IVirtualSmuQualifier))
                concretes.Add(unit);
            return concretes;
        }

        private AgService.SpguDescriptorSet GetConcreteSpgus(AgService.SpguDescriptor unit)
        {
            // Same rule as the SMU overload, without extra unit groups: configured SPGUs, plus the
            // given unit when it is neither present nor virtual.
            AgService.SpguDescriptorSet concretes = Context.Configuration.Map.GetSpguDescriptors();
            if (unit != null && concretes.IndexOf(unit) < 0
                && !(unit.Qualifier is AgService.IVirtualSpguQualifier))
                concretes.Add(unit);
            return concretes;
        }

        private AgPrim.SmuIvBiasSetup FindBiasFor(AgService.SmuDescriptor smu)
        {
            AgPrim.BiasSetupSequence seq = function.Bias.Sequence;
            // Found by descriptor; the as-cast returns null when the entry at that place is not an
            // SMU I/V bias.
            int index = seq.IndexOf(smu);
            // Null tells callers there is no usable bias, and they skip the unit.
            return index < 0 ? null : seq[index] as AgPrim.SmuIvBiasSetup;
        }

        private AgPrim.SpguVBiasSetup FindBiasFor(AgService.SpguDescriptor spgu)
        {
            AgPrim.BiasSetupSequence seq = function.Bias.Sequence;
            int index = seq.IndexOf(spgu);
            return index < 0 ? null : seq[index] as AgPrim.SpguVBiasSetup;
        }

        private AgPrim.SmuIvMonitorSetup FindMonitorFor(AgService.SmuDescriptor smu)
        {
            AgPrim.MonitorSetupSequence seq = function.Monitor.Sequence;
            int index = seq.IndexOf(smu);
            return index < 0 ? null : seq[index] as AgPrim.SmuIvMonitorSetup;
        }

        private IvtSamplingSmuChannelAssignment FindSmuAssignmentFor(IDescriptor unit)
        {
            // Returns the first SMU assignment whose Unit equals the descriptor, or null; SPGU
            // assignments never match.
            foreach (IvtSamplingChannelAssignment asgn in assignments)
            {
                IvtSamplingSmuChannelAssignment smuAsgn = asgn as IvtSamplingSmuChannelAssignment;
                if (smuAsgn != null && smuAsgn.Unit.Equals(unit))
                    return smuAsgn;
            }
            return null;
        }

        private IvtSamplingSpguChannelAssignment FindSpguAssignmentFor(IDescriptor unit)
        {
            foreach (IvtSamplingChannelAssignment asgn in assignments)
            {
                IvtSamplingSpguChannelAssignment spguAsgn = asgn as IvtSamplingSpguChannelAssignment;
                if (spguAsgn != null && spguAsgn.Unit.Equals(unit))
                    return spguAsgn;
            }
            return null;
        }

        private static AgService.SmuDescriptor CreateSmuDescriptor(int index)
        {
            // Virtual units are numbered from one: channel index 0 gets virtual SMU 1, index 2
            // gets virtual SMU 3.
            return AgService.SmuDescriptor.CreateVirtual(index + 1);
        }

        private static AgService.SpguDescriptor CreateSpguDescriptor(int index)
        {
            return AgService.SpguDescriptor.CreateVirtual(index + 1);
        }
    }
}
