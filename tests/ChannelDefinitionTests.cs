/*
 * Checks how the channel definitions of the I/V sweep and I/V-t sampling functions deploy their
 * rows. Each test builds a context over a module map, creates a function, and builds a definition
 * over that function. It then edits the definition's rows and calls AssignChannels. Finally it
 * asserts what that call wrote into the function's sweeps, biases, monitors, ports and data names,
 * or which exception it threw. The pack tests carry the rows through a ParameterPack into a fresh,
 * empty function and deploy them again there.
 */
using System.Linq;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Scripting;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix;
using Agilent.B1500.Transport;
using Xunit;
using SweepFunc = Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix.IvSweepSmuChannelAssignment.OutputFunction;
using SweepMode = Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix.IvSweepSmuChannelAssignment.OpMode;
using IvtMode = Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix.IvtSamplingSmuChannelAssignment.OpMode;

namespace PrimitiveTest.ValraNix.Tests
{
    /// <summary>Channel definitions of both test types: rows assigned to the function, their checks, unit scripts and packs.</summary>
    public class ChannelDefinitionTests
    {
        /// <summary>
        /// Builds a fresh context over a mainframe with the given module map and also stores it in
        /// the static Setup.GlobalContext, so each call replaces whatever global context the
        /// previous test left; every test calls it before creating any function.
        /// </summary>
        private static ISetupContext Context(ModuleMap map)
        {
            return Setup.GlobalContext = new SetupContext(new InstrumentConfiguration(new MainFrame("MODEL-X", true), map));
        }

        // CreateMinimum rows: SMU1 VAR1 V, SMU2 CONST V, SMU3 CONST V, SMU4 CONST COMMON.
        private static IvSweepChannelDefinition Sweep(ISetupContext ctx, out IvSweepScriptFunction f)
        {
            // The definition takes its rows from the function's current content, which is why it
            // starts with the four rows listed above, while a definition over an empty function
            // starts with none.
            f = IvSweepScriptFunction.CreateMinimum(ctx);
            return new IvSweepChannelDefinition(ctx, f);
        }

        private static IvSweepChannelDefinition Sweep(ISetupContext ctx)
        {
            IvSweepScriptFunction f;
            return Sweep(ctx, out f);
        }

        // Rows: SMU1 V (the minimum's sampled bias), then one COMMON row per added unit.
        private static IvtSamplingChannelDefinition Sampling(ISetupContext ctx, out IvtSamplingScriptFunction f, params string[] units)
        {
            f = IvtSamplingScriptFunction.CreateMinimum(ctx);
            // Each added unit goes into the function's port sequence before the definition is
            // built, and that is where its row comes from; ParseUnit takes names such as SMU2,
            // GNDU, VSU1 or VMU1 as these tests use them.
            foreach (string unit in units)
                f.Port.Sequence.Add(ModuleMap.ParseUnit(unit));
            return new IvtSamplingChannelDefinition(ctx, f);
        }

        private static IvtSamplingChannelDefinition Sampling(ISetupContext ctx, params string[] units)
        {
            IvtSamplingScriptFunction f;
            return Sampling(ctx, out f, units);
        }

        private static string[] Names(DatumDescriptorSet data)
        {
            // Keeps the set's order, so the Assert.Equal checks on these arrays test both the
            // names and their order.
            return Enumerable.Range(0, data.Count).Select(i => data[i].Name).ToArray();
        }

        private static SmuIvBiasSetup Bias(BiasSetupSequence seq, string unit)
        {
            // Finds a unit's bias by its SMU descriptor and casts it; IndexOf gives a negative
            // index for an absent unit (as the checks after a unit move rely on), so this is only
            // called for units that are present.
            return (SmuIvBiasSetup)seq[seq.IndexOf(SmuDescriptor.Parse(unit))];
        }

        private static SmuIvMonitorSetup Monitor(MonitorSetupSequence seq, string unit)
        {
            return (SmuIvMonitorSetup)seq[seq.IndexOf(SmuDescriptor.Parse(unit))];
        }

        [Fact]
        public void IvSweep_AssignChannels_DeploysRowsOntoSweepsBiasesAndMonitors()
        {
            IvSweepScriptFunction f;
            IvSweepChannelDefinition def = Sweep(Context(new ModuleMap(4, 0)), out f);
            Assert.Equal(4, def.Count);
            Assert.Equal(SweepFunc.PrimarySweep, ((IvSweepSmuChannelAssignment)def[0]).Function);
            Assert.Equal(SweepMode.V, def[0].Mode);
            Assert.Equal(SweepMode.Common, def[3].Mode);

            def[0].Mode = SweepMode.I;                                          // SMU1 VAR1 I
            ((IvSweepSmuChannelAssignment)def[1]).Function = SweepFunc.SecondarySweep; // SMU2 VAR2 V
            def[1].VName = "Vg";
            def[2].Mode = SweepMode.I;                                          // SMU3 CONST I
            def.AssignChannels();

            Assert.Same(f.Sweep.Primary.ISweep, f.Sweep.Primary.Sweep);
            Assert.Equal("SMU1", f.Sweep.Primary.ISweep.SmuDscr.Name);
            Assert.True(f.Sweep.Secondary.VSweep.Enabled);
            Assert.Same(f.Sweep.Secondary.VSweep, f.Sweep.Secondary.Sweep);
            Assert.Equal("SMU2", f.Sweep.Secondary.VSweep.SmuDscr.Name);
            BiasSetupSequence biases = f.Bias.Sequence;
            Assert.Equal(4, biases.Count);
            Assert.True(Bias(biases, "SMU1").Dependent);
            Assert.Same(Bias(biases, "SMU1").IBias, Bias(biases, "SMU1").Bias);
            Assert.True(Bias(biases, "SMU2").Dependent);
            Assert.Same(Bias(biases, "SMU3").IBias, Bias(biases, "SMU3").Bias);
            Assert.False(Bias(biases, "SMU3").Dependent);
            // In the data names below, the primary's forced I1 and the secondary's forced Vg come
            // first, then one measured datum per row in row order (V1, I2, V3, I4), with no datum
            // for the constant SMU3's forced current.
            Assert.True(Bias(biases, "SMU4").InCommonMode);
            // A current-forcing unit measures V, a voltage-forcing or COMMON one measures I.
            Assert.Equal(new[] { "I1", "Vg", "V1", "I2", "V3", "I4" }, Names(f.GetData()));
        }

        [Fact]
        public void IvSweep_DuplicateDataNameOrUnit_Throws()
        {
            // Each case uses a fresh definition from the same context, so every AssignChannels
            // call meets exactly one clash.
            ISetupContext ctx = Context(new ModuleMap(4, 0));
            IvSweepChannelDefinition own = Sweep(ctx);
            // Row 1's default V name is V2 (see the data names in the test above), so this clash
            // lies within a single row.
            own[1].IName = "V2";
            Assert.Contains("V2", Assert.Throws<DuplicateChannelDataNameException>(() => own.AssignChannels()).Message);

            IvSweepChannelDefinition other = Sweep(ctx);
            // This clash is across rows, with row 0's V name.
            other[2].IName = "V1";
            Assert.Contains("V1", Assert.Throws<DuplicateChannelDataNameException>(() => other.AssignChannels()).Message);

            IvSweepChannelDefinition unit = Sweep(ctx);
            // Two rows on one unit throw a different exception, whose message names the unit.
            unit[3].Unit = SmuDescriptor.Parse("SMU1");
            Assert.Contains("SMU1", Assert.Throws<DuplicateChannelUnitException>(() => unit.AssignChannels()).Message);
        }

        [Fact]
        public void IvSweep_NoSmuOrSyncSweepForcingOtherQuantity_Throws()
        {
            ISetupContext ctx = Context(new ModuleMap(4, 2));
            // Built over an empty function rather than the minimum, so the SPGU added next is its
            // only row.
            IvSweepChannelDefinition spguOnly = new IvSweepChannelDefinition(ctx, new IvSweepScriptFunction(ctx));
            spguOnly.AddSpgu();
            Assert.Equal(1, spguOnly.Count);
            Assert.Throws<NoSmuAssignedException>(() => spguOnly.AssignChannels());

            IvSweepScriptFunction f;
            IvSweepChannelDefinition def = Sweep(ctx, out f);
            ((IvSweepSmuChannelAssignment)def[1]).Function = SweepFunc.SynchronousSweep;
            def[1].Mode = SweepMode.I;                                          // primary forces V
            // A synchronous row must force the same quantity as the primary; the same definition
            // is then corrected and assigned again, which shows that a failed AssignChannels
            // leaves it usable.
            Assert.Throws<SyncSweepModeException>(() => def.AssignChannels());
            def[1].Mode = SweepMode.V;
            def.AssignChannels();
            // The synchronous row ends up in the primary V sweep's Synchronous part, enabled and
            // on SMU2.
            Assert.True(f.Sweep.Primary.VSweep.Synchronous.Enabled);
            Assert.Equal("SMU2", f.Sweep.Primary.VSweep.Synchronous.SmuDscr.Name);
        }

        [Fact]
        public void IvSweep_OutputFunctionAndCommonModeRules_Throw()
        {
            ISetupContext ctx = Context(new ModuleMap(4, 0));
            IvSweepChannelDefinition noVar1 = Sweep(ctx);
            ((IvSweepSmuChannelAssignment)noVar1[0]).Function = SweepFunc.Constant;
            // No row is left as the primary sweep.
            Assert.Throws<MandatoryOutputFunctionException>(() => noVar1.AssignChannels());

            IvSweepChannelDefinition twoVar1 = Sweep(ctx);
            ((IvSweepSmuChannelAssignment)twoVar1[2]).Function = SweepFunc.PrimarySweep;
            // SMU1 and SMU3 are now both primary sweeps.
            Assert.Throws<SoleOutputFunctionException>(() => twoVar1.AssignChannels());

            IvSweepChannelDefinition twoPulses = Sweep(ctx);
            twoPulses[1].Mode = SweepMode.VPulse;
            twoPulses[2].Mode = SweepMode.VPulse;
            // SMU2 and SMU3 both pulse, but only one SMU may.
            Assert.Throws<SoleSmuPulseModeException>(() => twoPulses.AssignChannels());

            IvSweepChannelDefinition sweptCommon = Sweep(ctx);
            ((IvSweepSmuChannelAssignment)sweptCommon[3]).Function = SweepFunc.SecondarySweep;
            // A COMMON row, here SMU4, must stay constant.
            Assert.Throws<NotConstantCommonModeException>(() => sweptCommon.AssignChannels());
        }

        [Fact]
        public void IvSweep_UnitScript_IsResolvedInContext()
        {
            // Five SMUs, so the context can name SMU5, a unit that none of the four rows holds.
            ISetupContext ctx = Context(new ModuleMap(5, 0));
            IvSweepScriptFunction f;
            IvSweepChannelDefinition def = Sweep(ctx, out f);
            ((SmuIvBiasScript)Bias(f.Bias.Sequence, "SMU3")).VBias.SourceScript = "Vg";
            def[2].UnitScript = "U";
            ScriptContext context = new ScriptContext();
            context.Add(new Constant("U", SmuDescriptor.Parse("SMU5")));
            // The script context resolves each row's UnitScript: the row keeps the script text and
            // gets the resolved unit, and the function's port entry holds both.
            def.AssignChannels(context);

            Assert.Equal("SMU5", def[2].Unit.Name);
            Assert.Equal("U", def[2].UnitScript);
            Assert.Equal("SMU5", f.Port.Sequence[2].ResDscr.Name);
            Assert.Equal("U", ((SmuPortScript)f.Port.Sequence[2]).SmuDscrScript);
            // The row's own bias moves with it to the resolved unit.
            Assert.Equal("Vg", ((SmuIvBiasScript)Bias(f.Bias.Sequence, "SMU5")).VBias.SourceScript);
            // No bias stays on SMU3 after the move.
            Assert.True(f.Bias.Sequence.IndexOf(SmuDescriptor.Parse("SMU3")) < 0);
        }

        [Fact]
        public void IvSweep_PackUnpack_RestoresRowsIntoFreshFunction()
        {
            ISetupContext ctx = Context(new ModuleMap(4, 0));
            IvSweepChannelDefinition def = Sweep(ctx);
            ((IvSweepSmuChannelAssignment)def[1]).Function = SweepFunc.SecondarySweep;
            def[1].VName = "Vg";
            def[2].Mode = SweepMode.I;
            def.AssignChannels();
            ParameterPack pack = new ParameterPack();
            // The copy below is built over an empty function (count 0), so Unpack alone must
            // recreate all four rows with their units, modes, functions and names.
            def.Pack(pack);

            IvSweepScriptFunction f = new IvSweepScriptFunction(ctx);
            IvSweepChannelDefinition copy = new IvSweepChannelDefinition(ctx, f);
            Assert.Equal(0, copy.Count);
            copy.Unpack(pack, new DefaultParameterTranslatorSet());
            Assert.Equal(4, copy.Count);
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal("SMU" + (i + 1), copy[i].Unit.Name);
                Assert.Equal(def[i].Mode, copy[i].Mode);
                Assert.Equal(((IvSweepSmuChannelAssignment)def[i]).Function, ((IvSweepSmuChannelAssignment)copy[i]).Function);
            }
            Assert.Equal("Vg", copy[1].VName);
            // Deploys the unpacked rows into the fresh function in the same way as the original
            // rows.
            copy.AssignChannels();
            Assert.Equal("SMU1", f.Sweep.Primary.VSweep.SmuDscr.Name);
            Assert.Equal("SMU2", f.Sweep.Secondary.VSweep.SmuDscr.Name);
            Assert.Same(Bias(f.Bias.Sequence, "SMU3").IBias, Bias(f.Bias.Sequence, "SMU3").Bias);
        }

        [Fact]
        public void IvtSampling_AssignChannels_DeploysRowsOntoSampledBiasesAndMonitors()
        {
            IvtSamplingScriptFunction f;
            IvtSamplingChannelDefinition def = Sampling(Context(new ModuleMap(4, 0)), out f, "SMU2", "SMU3");
            Assert.Equal(3, def.Count);
            Assert.Equal(IvtMode.V, def[0].Mode);
            Assert.Equal(IvtMode.Common, def[1].Mode);

            def[1].Mode = IvtMode.I;
            def[2].IName = "Ig";
            def.AssignChannels();

            BiasSetupSequence biases = f.Bias.Sequence;
            Assert.Equal(3, biases.Count);
            Assert.Same(Bias(biases, "SMU1").VBias, Bias(biases, "SMU1").Bias);
            Assert.Same(Bias(biases, "SMU2").IBias, Bias(biases, "SMU2").Bias);
            // I/V-t biases carry a Sampling flag, and SMU2's current bias has it set.
            Assert.True(Bias(biases, "SMU2").IBias.Sampling);
            Assert.True(Bias(biases, "SMU3").InCommonMode);
            // SMU2 forces current, so its V monitor is the active one.
            Assert.Same(Monitor(f.Monitor.Sequence, "SMU2").VMonitor, Monitor(f.Monitor.Sequence, "SMU2").Monitor);
            // One measured datum per row in row order (SMU1's I1, SMU2's V2, SMU3's renamed Ig);
            // unlike in the sweep, no forced value appears among the names.
            Assert.Equal(new[] { "I1", "V2", "Ig" }, Names(f.GetData()));
        }

        [Fact]
        public void IvtSampling_DuplicateDataNameOrUnit_Throws()
        {
            ISetupContext ctx = Context(new ModuleMap(4, 0));
            IvtSamplingChannelDefinition other = Sampling(ctx, "SMU2");
            other[1].VName = "I1";
            Assert.Contains("I1", Assert.Throws<DuplicateChannelDataNameException>(() => other.AssignChannels()).Message);

            IvtSamplingChannelDefinition symbol = Sampling(ctx, "SMU2");
            // The optional index datum symbol also takes part in the clash check, here against row
            // 1's V name V2.
            symbol.OptDataSymDef.IndexDataSymbol = "V2";
            Assert.Contains("V2", Assert.Throws<DuplicateChannelDataNameException>(() => symbol.AssignChannels()).Message);

            IvtSamplingChannelDefinition unit = Sampling(ctx, "SMU2");
            unit[1].Unit = SmuDescriptor.Parse("SMU1");
            Assert.Throws<DuplicateChannelUnitException>(() => unit.AssignChannels());
        }

        [Fact]
        public void IvtSampling_GnduVsuVmuModeRules_Throw()
        {
            // Rows 1, 2 and 3 are GNDU, VSU1 and VMU1; the defaults pass, and each mode below is
            // put back before the next one changes, so every throw comes from one rule.
            IvtSamplingChannelDefinition def = Sampling(Context(new ModuleMap(2, 0)), "GNDU", "VSU1", "VMU1");
            Assert.Equal(IvtMode.I, def[3].Mode);                                // a VMU row starts in I
            def.AssignChannels();

            def[1].Mode = IvtMode.V;
            // A GNDU must be COMMON.
            Assert.Throws<SmuGnduNotCommonModeException>(() => def.AssignChannels());
            def[1].Mode = IvtMode.Common;
            def[2].Mode = IvtMode.I;
            // A VSU must force V or be COMMON.
            Assert.Throws<VsuNotVOrCommonModeException>(() => def.AssignChannels());
            def[2].Mode = IvtMode.V;
            def[3].Mode = IvtMode.V;
            Assert.Throws<VmuNotConstantIModeException>(() => def.AssignChannels());
        }

        [Fact]
        public void IvtSampling_UnitScript_IsResolvedInContext()
        {
            IvtSamplingScriptFunction f;
            // Rows SMU1 V and SMU2 COMMON, which leaves SMU3 free to resolve to.
            IvtSamplingChannelDefinition def = Sampling(Context(new ModuleMap(4, 0)), out f, "SMU2");
            ((SmuIvBiasScript)Bias(f.Bias.Sequence, "SMU1")).VBias.SourceScript = "Vd";
            def[0].UnitScript = "U";
            ScriptContext context = new ScriptContext();
            context.Add(new Constant("U", SmuDescriptor.Parse("SMU3")));
            def.AssignChannels(context);

            Assert.Equal("SMU3", def[0].Unit.Name);
            Assert.Equal("SMU3", f.Port.Sequence[0].ResDscr.Name);
            Assert.Equal("U", ((SmuPortScript)f.Port.Sequence[0]).SmuDscrScript);
            // The row's own sampled V bias and its monitor move with it to the resolved unit.
            Assert.Equal("Vd", ((SmuIvBiasScript)Bias(f.Bias.Sequence, "SMU3")).VBias.SourceScript);
            Assert.Same(Monitor(f.Monitor.Sequence, "SMU3").IMonitor, Monitor(f.Monitor.Sequence, "SMU3").Monitor);
            Assert.True(f.Bias.Sequence.IndexOf(SmuDescriptor.Parse("SMU1")) < 0);
        }

        [Fact]
        public void IvtSampling_PackUnpack_RestoresRowsIntoFreshFunction()
        {
            ISetupContext ctx = Context(new ModuleMap(4, 0));
            IvtSamplingChannelDefinition def = Sampling(ctx, "SMU2");
            def[1].Mode = IvtMode.I;
            def[1].VName = "Vx";
            // Row 1 forces current with its V datum renamed Vx, and the pack must carry both.
            def.AssignChannels();
            ParameterPack pack = new ParameterPack();
            def.Pack(pack);

            IvtSamplingScriptFunction f = new IvtSamplingScriptFunction(ctx);
            IvtSamplingChannelDefinition copy = new IvtSamplingChannelDefinition(ctx, f);
            copy.Unpack(pack, new DefaultParameterTranslatorSet());
            Assert.Equal(2, copy.Count);
            Assert.Equal(new[] { "SMU1", "SMU2" }, new[] { copy[0].Unit.Name, copy[1].Unit.Name });
            Assert.Equal(IvtMode.V, copy[0].Mode);
            Assert.Equal(IvtMode.I, copy[1].Mode);
            Assert.Equal("Vx", copy[1].VName);
            copy.AssignChannels();
            Assert.Same(Bias(f.Bias.Sequence, "SMU2").IBias, Bias(f.Bias.Sequence, "SMU2").Bias);
            // The same naming rule as before deployment: one measured datum per row, with SMU2's
            // renamed to Vx.
            Assert.Equal(new[] { "I1", "Vx" }, Names(f.GetData()));
        }
    }
}
