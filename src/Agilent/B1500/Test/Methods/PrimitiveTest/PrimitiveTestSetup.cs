using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

using Agilent.B1500.Analysis.Methods;
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Scripting;
using Agilent.B1500.Transport.ServiceInterface;

using SPF = Agilent.B1500.Instrumentation.Models.Spa.Functions;

namespace Agilent.B1500.Test.Methods.PrimitiveTest
{
    /// <summary>
    /// Base of the test setups: holds the output, data process and auto analysis definitions and
    /// the internal context of the measured data, runs the setup on an instrument through the hooks
    /// that the subclasses override, and writes and reads the package image.
    /// </summary>
    public abstract class PrimitiveTestSetup : ICloneable
    {
        private readonly List<KeyValuePair<DatumDescriptor, VectorDataType>> namedVectors =
            new List<KeyValuePair<DatumDescriptor, VectorDataType>>();

        protected OutputDefinition output;
        protected DataProcessDefinition dataProcessDefinition;
        protected AutoAnalysisSetup autoAnalysis;

        /// <summary>
        /// The measured vectors of the last run, by datum name.
        /// </summary>
        protected IScriptContext internalContext;


        // --- CONSTRUCTORS ---

        protected PrimitiveTestSetup(PrimitiveTestSetupProfile profile)
        {
            Throw.ForNull(profile);
            output = new OutputDefinition();
            dataProcessDefinition = new DataProcessDefinition();
            autoAnalysis = new AutoAnalysisSetup();
            internalContext = CreateInternalContext();
        }


        /// <summary>
        /// A deep copy of the definitions; the measured data of the source are not copied.
        /// </summary>
        protected PrimitiveTestSetup(PrimitiveTestSetup x)
        {
            Throw.ForNull(x);
            output = (OutputDefinition)x.output.Clone();
            dataProcessDefinition = (DataProcessDefinition)x.dataProcessDefinition.Clone();
            autoAnalysis = (AutoAnalysisSetup)x.autoAnalysis.Clone();
            internalContext = CreateInternalContext();
        }


        // --- PUBLISHED PROPERTIES ---

        public abstract AutoAnalysisSetup.Binding AutoAnalysisBinding { get; set; }


        /// <summary>
        /// The named vectors of the last run, in the order they were added.
        /// </summary>
        public ReadOnlyCollection<KeyValuePair<DatumDescriptor, VectorDataType>> NamedVectors
        {
            get { return namedVectors.AsReadOnly(); }
        }


        // --- PROTECTED PROPERTIES ---

        /// <summary>
        /// The measurement function whose data the run collects.
        /// </summary>
        protected abstract SPF.IMeasurementFunction BoundFunction { get; }


        // --- PUBLISHED METHODS ---

        public abstract object Clone();


        /// <summary>
        /// Resets the output, data process and auto analysis definitions.
        /// </summary>
        public virtual void Preset()
        {
            output = new OutputDefinition();
            dataProcessDefinition = new DataProcessDefinition();
            autoAnalysis = new AutoAnalysisSetup();
        }


        /// <summary>
        /// Resolves every script of the setup against the context.
        /// </summary>
        public abstract void Evaluate(IScriptContext context);


        public abstract void Import(Agilent.B1500.Transport.PrimitiveTestSetup package);


        public abstract void Export(out Agilent.B1500.Transport.PrimitiveTestSetup package);


        public abstract ResourceLabelTable CreateResourceLabels();


        /// <summary>
        /// Leaves the info unchanged: a setup without a secondary sweep.
        /// </summary>
        public virtual void GetSetupInfo(ref SetupInfo info)
        {
        }


        /// <summary>
        /// Runs the setup: assigns the channels, evaluates the scripts against the context,
        /// collects the data of the bound function, creates the data stream and hands it to the
        /// instrument, which writes its curves into it until they are done or the stream's stop
        /// condition fires; then turns the measured samples into named vectors. Returns the filled
        /// stream.
        /// </summary>
        public TestDataStream Run(IScriptContext context, Action<TestDataStream> instrument)
        {
            Throw.ForNullArgs(context, instrument);

            AssignChannels();
            Evaluate(context);

            DatumDescriptorSet data = BoundFunction.CollectData();
            PostCollectDataReference(data);

            TestDataStream stream = CreateTestDataStream();
            instrument(stream);

            internalContext = CreateInternalContext();
            namedVectors.Clear();
            AddChannelDataToInternalContext(stream.CreateChunk(), new DatumDescriptorSet());
            return stream;
        }


        /// <summary>
        /// Saves the setup: OnSave, then the package image to the stream.
        /// </summary>
        public void Save(Stream stream)
        {
            Throw.ForNull(stream);
            OnSave();
            WritePackageImage(stream);
        }


        /// <summary>
        /// Exports the setup and writes the package as XML (see
        /// Transport.PrimitiveTestSetup.WriteXml); the stream stays open.
        /// </summary>
        public void WritePackageImage(Stream stream)
        {
            Throw.ForNull(stream);
            Agilent.B1500.Transport.PrimitiveTestSetup package;
            Export(out package);
            package.WriteXml(stream);
        }


        /// <summary>
        /// Reads a package written by WritePackageImage and imports it. Malformed XML throws
        /// XmlException; a package that does not import throws PackageImportFailureException.
        /// </summary>
        public void ReadPackageImage(Stream stream)
        {
            Throw.ForNull(stream);
            Import(Agilent.B1500.Transport.PrimitiveTestSetup.ReadXml(stream));
        }


        // --- PROTECTED METHODS ---

        /// <summary>
        /// Called by Save before the setup is written.
        /// </summary>
        protected virtual void OnSave()
        {
        }


        protected abstract void AssignChannels();


        /// <summary>
        /// The stream that the instrument fills in a run.
        /// </summary>
        protected abstract TestDataStream CreateTestDataStream();


        /// <summary>
        /// Turns the measured samples into vectors of the internal context (and named vectors);
        /// data in the mask are already there and are skipped.
        /// </summary>
        protected abstract void AddChannelDataToInternalContext(TestDataChunk chunk, DatumDescriptorSet mask);


        /// <summary>
        /// Called with the data collected from the bound function before the stream is created,
        /// to add the data that the setup refers to besides them.
        /// </summary>
        protected virtual void PostCollectDataReference(DatumDescriptorSet data)
        {
        }


        /// <summary>
        /// A new, empty script context.
        /// </summary>
        protected IScriptContext CreateInternalContext()
        {
            return new ScriptContext();
        }


        /// <summary>
        /// Records the vector of a datum as a named vector of the run; a second vector of the same
        /// name replaces the first.
        /// </summary>
        protected void AddNamedVector(DatumDescriptor descriptor, VectorDataType data)
        {
            Throw.ForNullArgs(descriptor, data);
            KeyValuePair<DatumDescriptor, VectorDataType> pair = new KeyValuePair<DatumDescriptor, VectorDataType>(descriptor, data);
            int index = namedVectors.FindIndex(item => item.Key.Name == descriptor.Name);
            if (index < 0)
            {
                namedVectors.Add(pair);
            }
            else
            {
                namedVectors[index] = pair;
            }
        }
    }
}
