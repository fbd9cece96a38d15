/*
 * Runs the sweep and I/V-t sampling test setups through the steps a host takes with them:
 * profiles, plugin and test providers, package export and import, PackageIO copies, save, setup
 * info, resource labels and cloning. Before any setup is created, each test puts a fresh
 * four-channel instrument configuration into Setup.GlobalContext, and setups built without a
 * context read that shared value. Exports go through the Package type, and copies are made by
 * assigning one setup's PackageIO to another, so both paths rely on the same package format.
 * Channel definitions are reached through the setup interfaces and cast to their concrete types,
 * which these tests assume.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Scripting;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.PrimitiveTest;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix;
using Xunit;
using Package = Agilent.B1500.Transport.PrimitiveTestSetup;
using SweepFunc = Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix.IvSweepSmuChannelAssignment.OutputFunction;

namespace PrimitiveTest.ValraNix.Tests
{
    /// <summary>The two test types as the host registers, creates, exports, imports, saves, clones and schedules them.</summary>
    public class TestSetupTests
    {
        /// <summary>
        /// Replaces the global context and returns it; the tests below rely on it giving four
        /// channels, as the port count of 4 and the four resource labels show.
        /// </summary>
        private static ISetupContext FourSmus() { return Setup.GlobalContext = new SetupContext(new InstrumentConfiguration(new MainFrame("MODEL-X", true), new ModuleMap(4, 2))); }
        private static IvSweepChannelDefinition Channels(IvSweepTestSetup setup) { return (IvSweepChannelDefinition)((IIvSweepTestSetup)setup).ChannelDefinition; }
        /// <summary>
        /// Collects the data names of a descriptor set in index order, for comparing with expected
        /// name lists.
        /// </summary>
        private static string[] Names(IDescriptorSet data) { return Enumerable.Range(0, data.Count).Select(i => data[i].Name).ToArray(); }
        /// <summary>
        /// Finds the bias script for the named unit by parsing the unit name and looking up its
        /// position in the bias sequence.
        /// </summary>
        private static SmuIvBiasScript Bias(IvSweepScriptFunction f, string unit) { return (SmuIvBiasScript)f.Bias.Sequence[f.Bias.Sequence.IndexOf(SmuDescriptor.Parse(unit))]; }
        /// <summary>
        /// Turns Export's out parameter into a return value so it can be used inside expressions.
        /// </summary>
        private static Package Export(PrimitiveTestSetup setup) { Package package; setup.Export(out package); return package; }

        private class SavingSweepSetup : IvSweepTestSetup   // exposes OnSave, which Save runs before the export
        {
            public SavingSweepSetup(ISetupContext context) : base(context) { }
            /// <summary>
            /// OnSave is only reachable from a subclass, so the test calls it through this wrapper.
            /// </summary>
            public void CallOnSave() { OnSave(); }
        }

        [Fact]
        public void Profiles_GiveNameDescriptionAndEmbeddedIcon()
        {
            TestProfile sweep = new IvSweepTestProfile(), sampling = new IvtSamplingTestProfile();
            Assert.Equal("I/V Sweep", sweep.Name);
            Assert.Equal("I/V-t Sampling", sampling.Name);
            Assert.Equal("I/V Sweep Measurement using SMU(s) ( 4155B, 4156B, 4155C, 4156C )", sweep.Description);
            Assert.Equal("I/V-t Sampling Measurement using SMU(s) ( 4155B, 4156B, 4155C, 4156C )", sampling.Description);
            // The icons are disposed when the block ends; both must be 16 by 16.
            using (Image a = sweep.Icon, b = sampling.Icon)
                Assert.Equal(new[] { new Size(16, 16), new Size(16, 16) }, new[] { a.Size, b.Size });
        }

        [Fact]
        public void PluginProviders_CreateAndRecogniseOnlyTheirOwnPlugins()
        {
            FourSmus();
            PrimitiveTestSetupPluginProvider sweep = new IvSweepTestSetupPluginProvider(), sampling = new IvtSamplingTestSetupPluginProvider();
            var sweepPlugin = sweep.CreateTestSetupPlugin();
            var samplingPlugin = sampling.CreateTestSetupPlugin();
            Assert.IsType<IvSweepTestSetup>(sweepPlugin.TestSetup);
            Assert.IsType<IvtSamplingTestSetup>(samplingPlugin.TestSetup);
            Assert.True(sweep.CanCreate(sweepPlugin) && sampling.CanCreate(samplingPlugin));
            // Each provider refuses the other's plugin and a null plugin.
            Assert.False(sweep.CanCreate(samplingPlugin) || sampling.CanCreate(sweepPlugin) || sweep.CanCreate(null) || sampling.CanCreate(null));
            Assert.Equal(new[] { "I/V Sweep", "I/V-t Sampling" }, new[] { sweep.TestProfile.Name, sampling.TestProfile.Name });
        }

        [Fact]
        public void TestProviders_CreateNewOrImportOwnPackage_AndNullForTheOthers()
        {
            FourSmus();
            PrimitiveTestProvider sweep = new IvSweepTestProvider(), sampling = new IvtSamplingTestProvider();
            IvSweepTestSetup newSweep = Assert.IsType<IvSweepTestSetup>(sweep.CreateSetup());
            Assert.Equal(4, newSweep.Function.Port.Sequence.Count);             // the minimum function
            Package sweepPackage = Export(newSweep), samplingPackage = Export(Assert.IsType<IvtSamplingTestSetup>(sampling.CreateSetup()));
            // A package exported from a new sweep imports back with its four channels.
            Assert.Equal(4, Channels(Assert.IsType<IvSweepTestSetup>(sweep.CreateSetup(sweepPackage))).Count);
            Assert.IsType<IvtSamplingTestSetup>(sampling.CreateSetup(samplingPackage));
            // Each provider returns null for the other test type's package instead of throwing.
            Assert.Null(sweep.CreateSetup(samplingPackage));
            Assert.Null(sampling.CreateSetup(sweepPackage));
        }

        [Fact]
        public void CorruptPackage_RaisesPackageImportFailure()
        {
            FourSmus();
            Package sweep = Export(new IvSweepTestSetup(Setup.GlobalContext));
            // A start value beyond the source limit is added to the exported package before
            // import.
            sweep.CreateTestParameterPack().AddParameter("Measurement.Primary.Start", 0, 1e6);   // beyond the source limit
            PackageImportFailureException e = Assert.Throws<PackageImportFailureException>(() => new IvSweepTestSetup().Import(sweep));
            // The import wraps the setup's limit error as the inner exception.
            Assert.IsType<Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface.SetupException>(e.InnerException);

            Package sampling = Export(new IvtSamplingTestSetup(Setup.GlobalContext));
            sampling.CreateTestParameterPack().AddParameter("Measurement.Bias.Source", 0, 1e6);
            Assert.Throws<PackageImportFailureException>(() => new IvtSamplingTestSetup().Import(sampling));
        }

        [Fact]
        public void PackageIO_RoundTripsTheStopCondition()
        {
            IvtSamplingTestSetup sampling = new IvtSamplingTestSetup(FourSmus());
            sampling.Evaluate(new ScriptContext());                            // the stop condition's names fill
            IIvtSamplingStopConditionScript stop = ((IIvtSamplingTestSetup)sampling).StopConditionScript;
            stop.Enable = IvtSamplingStopConditionScript.EnableMode.Enable;
            stop.Name = new Descriptor("I1");
            stop.Event = new Descriptor("|Val| < |Th|");
            stop.ThresholdScript = "Th";
            // The count and delay are fixed values, while the threshold stays a script; the copy
            // must keep both kinds.
            stop.EventCount = new FullScaleQualifiedDouble(2);
            stop.EnableDelay = new FullScaleQualifiedDouble(0.1);
            IvtSamplingTestSetup samplingCopy = new IvtSamplingTestSetup();
            // Assigning PackageIO carries the whole setup over through its package form.
            samplingCopy.PackageIO = sampling.PackageIO;
            IIvtSamplingStopConditionScript copied = ((IIvtSamplingTestSetup)samplingCopy).StopConditionScript;
            Assert.True(copied.Enabled);
            Assert.Equal(new object[] { "I1", "|Val| < |Th|", "Th", 2.0, 0.1 },
                new object[] { copied.Name.Name, copied.Event.Name, copied.ThresholdScript, copied.EventCount.Value, copied.EnableDelay.Value });
        }

        [Fact]
        public void PackageIO_KeepsTheSettingsOfAnSpguChannel()
        {
            IvSweepTestSetup setup = new IvSweepTestSetup(FourSmus());
            // The SPGU channel is added and assigned before Preset, and the pulse script is then
            // taken from the first place in the function's pulse sequence.
            Channels(setup).AddSpgu();
            Channels(setup).AssignChannels();
            setup.Function.Preset(Setup.GlobalContext);
            SpguPulseScript pulse = (SpguPulseScript)setup.Function.Spgu.Pulse.Sequence[0];
            pulse.Primary.Peak = new FullScaleQualifiedDouble(2.5);
            // One fixed value and one script are set, so the copy is checked for both kinds of
            // setting.
            pulse.Primary.WidthScript = "W";
            IvSweepTestSetup copy = new IvSweepTestSetup();
            copy.PackageIO = setup.PackageIO;
            SpguPulseScript copied = (SpguPulseScript)copy.Function.Spgu.Pulse.Sequence[0];
            Assert.Equal(2.5, copied.Primary.Peak.Value);
            Assert.Equal("W", copied.Primary.WidthScript);
        }

        [Fact]
        public void OnSave_AssignsChannels_AndDropsChannelErrors()
        {
            SavingSweepSetup setup = new SavingSweepSetup(FourSmus());
            Channels(setup)[2].IName = "Ig";
            // OnSave assigns the channels, so the new name appears in the function's data.
            setup.CallOnSave();
            Assert.Contains("Ig", Names(setup.Function.GetData()));

            Channels(setup)[2].IName = "I1";                                 // I1 twice
            // The second channel is renamed to the name of another channel; OnSave still returns
            // without throwing.
            setup.CallOnSave();
            // The export after OnSave checks the channels again, so Save itself reports the error.
            Assert.Throws<DuplicateChannelDataNameException>(() => setup.Save(new MemoryStream()));
        }

        [Fact]
        public void GetSetupInfo_GivesSecondarySweepValues_OrNullWithoutOne()
        {
            IvSweepTestSetup setup = new IvSweepTestSetup(FourSmus());
            SetupInfo info = new SetupInfo();
            // Without a channel set to the secondary sweep, no secondary values are reported.
            setup.GetSetupInfo(ref info);
            Assert.Null(info.Var2Values);

            setup.Function.Sweep.Secondary.VSweep.StepWidth = new FullScaleQualifiedDouble(0.5);
            setup.Function.Sweep.Secondary.VSweep.StepCount = new FullScaleQualifiedDouble(3);
            ((IvSweepSmuChannelAssignment)Channels(setup)[1]).Function = SweepFunc.SecondarySweep;
            // Evaluation comes before GetSetupInfo; starting at 0 with width 0.5 and 3 steps gives
            // 0, 0.5 and 1.0.
            setup.Evaluate(new ScriptContext());
            setup.GetSetupInfo(ref info);
            Assert.Equal("V2", info.Var2Name);
            Assert.Equal(new[] { 0.0, 0.5, 1.0 }, info.Var2Values);
        }

        [Fact]
        public void CreateResourceLabels_LabelsEachChannelUnitWithItsNames()
        {
            IvSweepTestSetup setup = new IvSweepTestSetup(FourSmus());
            Channels(setup)[1].VName = "Vg";
            // Each channel unit gets a label of its voltage and current names joined by a slash.
            ResourceLabelTable labels = setup.CreateResourceLabels();
            Assert.Equal(4, labels.Count);
            Assert.Equal(new[] { "V1/I1", "Vg/I2" }, new[] { labels[SmuDescriptor.Parse("SMU1")], labels[SmuDescriptor.Parse("SMU2")] });

            // The sampling setup labels its units in the same form.
            Assert.Equal("V1/I1", new IvtSamplingTestSetup(Setup.GlobalContext).CreateResourceLabels()[SmuDescriptor.Parse("SMU1")]);
        }

        [Fact]
        public void Clone_IsBoundToItsOwnFunction()
        {
            IvSweepTestSetup setup = new IvSweepTestSetup(FourSmus());
            IvSweepScriptFunction f = setup.Function;
            f.Sweep.Primary.VSweep.StopScript = "Vd";
            IvSweepTestSetup clone = (IvSweepTestSetup)setup.Clone();
            IvSweepScriptFunction c = clone.Function;
            Assert.Equal("Vd", c.Sweep.Primary.VSweep.StopScript);
            // The clone's selected sweep is its own voltage sweep object, not one shared with the
            // original.
            Assert.Same(c.Sweep.Primary.VSweep, c.Sweep.Primary.Sweep);
            c.Sweep.Primary.VSweep.Stop = new FullScaleQualifiedDouble(5.0);
            c.Sweep.Primary.Sweep = c.Sweep.Primary.ISweep;
            Bias(c, "SMU2").VBias.SourceScript = "Vg";
            // These changes to the clone's sweep, bias script and bias sequence must not reach the
            // original, as the checks below show.
            c.Bias.Sequence.RemoveAt(0);
            Assert.Same(f.Sweep.Primary.VSweep, f.Sweep.Primary.Sweep);
            Assert.Equal("Vd", f.Sweep.Primary.VSweep.StopScript);
            Assert.Null(Bias(f, "SMU2").VBias.SourceScript);
            Assert.Equal(3, f.Bias.Sequence.Count);

            clone = (IvSweepTestSetup)setup.Clone();
            // A second clone checks that renaming a channel changes only the clone's data names
            // after both are evaluated.
            Channels(clone)[1].IName = "Ix";
            ScriptContext variables = new ScriptContext();
            variables.Add(new Constant("Vd", 1.0));
            clone.Evaluate(variables);
            setup.Evaluate(variables);
            Assert.Contains("Ix", Names(clone.Function.GetData()));
            Assert.DoesNotContain("Ix", Names(setup.Function.GetData()));

            // The I/V-t clone's stop condition offers the clone's data names.
            IvtSamplingTestSetup sampling = new IvtSamplingTestSetup(Setup.GlobalContext);
            IvtSamplingTestSetup samplingClone = (IvtSamplingTestSetup)sampling.Clone();
            ((IvtSamplingChannelDefinition)((IIvtSamplingTestSetup)samplingClone).ChannelDefinition)[0].IName = "Ix";
            // Evaluation fills the stop condition's names from each setup's own channels, so the
            // clone offers Ix and the original keeps I1.
            samplingClone.Evaluate(new ScriptContext());
            sampling.Evaluate(new ScriptContext());
            Assert.Equal(new[] { "Ix" }, Names(((IIvtSamplingTestSetup)samplingClone).StopConditionScript.Names));
            Assert.Equal(new[] { "I1" }, Names(((IIvtSamplingTestSetup)sampling).StopConditionScript.Names));
        }
    }
}
