/*
 * Holds one sweep measurement function and a channel definition tied to it. Channel work is routed
 * through channelDefinition.Define(function), which returns the definition that is then used,
 * before channels are assigned or unpacked. Import picks a parameter translator set from the
 * stored mainframe model, then unpacks channels, the function, data processing, output and
 * auto-analysis in that order. Export writes the same groups in the same order. After a
 * measurement, AddChannelDataToInternalContext reshapes flat sample rows into vectors, one per
 * secondary step, for later scripting.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.InteropServices;

using Agilent.B1500.Library.ServiceInterface;
using Agilent.B1500.Library;
using Agilent.B1500.Nls;
using Agilent.B1500.ObjectModels;
using Agilent.B1500.DataModels;
using Agilent.B1500.Scripting;
using Agilent.B1500.Analysis.Methods;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Transport;
using Agilent.B1500.Transport.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
using SPF = Agilent.B1500.Instrumentation.Models.Spa.Functions;
using SPP = Agilent.B1500.Instrumentation.Models.Spa.Primitives;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    [Guid("C7A487DD-177C-4cce-9316-492034F37B94")]
    [XmlRoot("IvSweepTestSetup", Namespace = "Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix")]
    [FunctionModule(typeof(CodeModule), typeof(DataModule), typeof(PrivateProfile), ModificationControl=false)]
    public class IvSweepTestSetup : PrimitiveTestSetup, IIvSweepTestSetup
    {
        /// <summary>
        /// The single measurement function. It is also BoundFunction for the base class and is
        /// passed to channelDefinition.
        /// </summary>
        private IvSweepScriptFunction function;
        /// <summary>
        /// Built around function. Copies are re-bound with Define so they point at their own
        /// function.
        /// </summary>
        private IvSweepChannelDefinition channelDefinition;
        
        
        // --- CONSTRUCTORS ---
        
        public IvSweepTestSetup()
            : base(new IvSweepTestSetupProfile())
        {
            // The parameterless path starts from a default function on the global context, whereas
            // the context constructor uses CreateMinimum.
            function = new IvSweepScriptFunction(Setup.GlobalContext);
            channelDefinition = new IvSweepChannelDefinition(Setup.GlobalContext, function);
        }
        
        
        public IvSweepTestSetup(ISetupContext context)
            : base(new IvSweepTestSetupProfile())
        {
            Throw.ForNull(context);
            function = IvSweepScriptFunction.CreateMinimum(context);
            channelDefinition = new IvSweepChannelDefinition(context, function);
        }
        
        
        protected IvSweepTestSetup(IvSweepTestSetup x)
            : base(x)
        {
            // The function and the channel definition are cloned separately, so a copy shares
            // neither with the original.
            function = (IvSweepScriptFunction)x.function.Clone();
            channelDefinition = (IvSweepChannelDefinition)x.channelDefinition.Clone();
            // Re-binds the cloned channel definition to the cloned function.
            channelDefinition.Define(function);
        }
        
        
        // --- PUBLISHED PROPERTIES ---
        
        [XmlIgnore]    // To prevent AutoAnalysis execution
        IIvSweepScriptFunction IIvSweepTestSetup.Function
        {
            // Exposes the same instance as the public Function property.
            get { return this.function; }
        }
        
        
        [XmlIgnore]
        public IvSweepScriptFunction Function
        {
            get { return this.function; }
        }
        
        
        [XmlIgnore]    // To prevent AutoAnalysis execution
        IIvSweepChannelDefinition IIvSweepTestSetup.ChannelDefinition
        {
            // Each read calls Define(function) and returns its result, so callers get the
            // definition as returned by Define.
            get { return this.channelDefinition.Define(function); }
        }
        
        
        [XmlIgnore]
        IOptionalDataSymbolDefinition IIvSweepTestSetup.OptionalDataSymbolDefinition
        {
            get { return this.channelDefinition.OptDataSymDef; }
        }
        
        
        // --- PROTECTED PROPERTIES ---
        
        //Overriders PrimitiveTestSetup.BoundFunction
        protected override SPF.IMeasurementFunction BoundFunction
        {
            // The base class measures through this same function object, so edits made via
            // Function reach it directly.
            get { return function; }
        }
        
        
        // --- PUBLISHED PROPERTIES (XML DOCUMENT IO) ---
        
        public byte[] PackageIO
        {
            // Serializes the base package image into a byte array for XML storage. The stream is
            // disposed once ToArray has copied its bytes.
            get
            {
                using(MemoryStream memoryStream = new MemoryStream())
                {
                    base.WritePackageImage(memoryStream);
                    return memoryStream.ToArray();
                }
            }
            set
            {
                // A null value leaves the current setup unchanged.
                if(value == null) return;
                using(MemoryStream memoryStream = new MemoryStream(value))
                {
                    base.ReadPackageImage(memoryStream);
                }
            }
        }
        
        
        // --- RESERVED PROPERTIES ---
        
        //Implements IOperationPlugin.AutoAnalysisBinding
        [XmlIgnore]
        public override AutoAnalysisSetup.Binding AutoAnalysisBinding
        {
            get
            {
                // Always reports no binding, and the setter discards any value given.
                return null;
            }
            set
            {
                ;
            }
        }
        
        
        // --- PUBLISHED METHODS ---
        
        public override object Clone()
        {
            // Deep copy through the protected copy constructor.
            return new IvSweepTestSetup(this);
        }
        
        
        public override void Preset()
        {
            // Base preset runs first, then the function is reset against the global context.
            base.Preset();
            function.Preset(Setup.GlobalContext);
        }
        
        
		//Implements IScript.Evaluate
        public override void Evaluate(IScriptContext context)
        {
            // Channels are assigned from the script context first, then the function is evaluated,
            // and output last.
            channelDefinition.Define(function).AssignChannels(context);
            function.Evaluate(context);
            output.Evaluate(context);
        }
        
        
        //Implements IPrimitiveTestSetup.Import
        public override void Import(Agilent.B1500.Transport.PrimitiveTestSetup package)
        {
            // A null package throws before the try block, so it is not wrapped in
            // PackageImportFailureException.
            Throw.ForNull(package);
            
            try
            {
                // Pack by IParameterPack
                IParameterPack parameters = package.CreateTestParameterPack();
                
                // For High-End Model Series
                Parameter mainFrameModelName = parameters.Parameters["Context.MainFrame"];
                // The translator set depends on "Context.MainFrame": a missing parameter or a null
                // string value both fall back to GetTranslatorSetFrom(string.Empty).
                IParameterTranslatorSet translatorSet;
                if(mainFrameModelName != null)
                {
                    string subName = null;
                    mainFrameModelName.GetValue(ref subName);
                    if(subName != null)
                        translatorSet = Setup.GetTranslatorSetFrom(subName);
                    else
                        translatorSet = Setup.GetTranslatorSetFrom(string.Empty);
                }
                else
                {
                    translatorSet = Setup.GetTranslatorSetFrom(string.Empty);
                }
                
                // Unpack by IParameterPack
                IvSweepScriptFunction mFunction = this.function;
                
                // Channels are unpacked before the function, so the unit bypass below works on
                // channel data that is already unpacked.
                channelDefinition.Define(mFunction).Unpack(parameters, translatorSet);
                
                //MonitorResource removed case
                using(IvSweepChannelUnitBypass bypass = new IvSweepChannelUnitBypass(channelDefinition))
                {
                    TranslationSet translationBypass = new TranslationSet();
                    
                    // Both port and monitor unit parameters go through the bypass translation
                    // while the function unpacks. The using block disposes the bypass right after.
                    translationBypass.Add("Measurement.Port.Unit", bypass.Translation);
                    translationBypass.Add("Measurement.Monitor.Unit", bypass.Translation);
                    
                    mFunction.Unpack(parameters, translationBypass, translatorSet);
                }
                
                // Port scripts are synced only after both channels and function are unpacked.
                channelDefinition.SyncPortScripts();
                // The remaining groups are unpacked in the same order Export packs them.
                dataProcessDefinition.Unpack(parameters);
                
                output.Unpack(parameters);
                autoAnalysis.Bound.Unpack(parameters, "AutoAnalysis");
            }
            catch(NlsException e)
            {
                // NlsException and SystemException are rethrown with the package name attached;
                // any other exception type propagates unchanged.
                throw new PackageImportFailureException(package.Name, e);
            }
            catch(SystemException e)
            {
                throw new PackageImportFailureException(package.Name, e);
            }
        }
        
        
        //Implements IPrimitiveTestSetup.Export
        public override void Export(out Agilent.B1500.Transport.PrimitiveTestSetup package)
        {
            package = new Agilent.B1500.Transport.PrimitiveTestSetup(IvSweepTestProfile.Name);
            
            IParameterPack parameters = package.CreateTestParameterPack();
            // Stores the current mainframe model so that Import can pick the matching translator
            // set.
            parameters.AddParameter("Context.MainFrame", 0, GetMainFrameModelName());
            
            // Define is called again first, so the channels assigned are those of the definition
            // returned for this function.
            channelDefinition.Define(function).AssignChannels(); // for store script
            
            // Packing order matches the unpacking order in Import.
            channelDefinition.Pack(parameters);
            function.Pack(parameters);
            dataProcessDefinition.Pack(parameters);
            
            output.Pack(parameters);
            autoAnalysis.Bound.Pack(parameters, "AutoAnalysis");
        }
        
        
        // Fot test scheduler
        public override ResourceLabelTable CreateResourceLabels()
        {
            // Each channel adds its own labels to one shared table.
            ResourceLabelTable labels = new ResourceLabelTable();
            
            for(int i = 0; i < this.channelDefinition.Count; ++i)
                this.channelDefinition[i].PoolResourceLabel(labels);
            
            return labels;
        }
        
        
        // --- PROTECTED METHODS ---
        
        protected override void OnSave()
        {
            // Base save runs first. A ChannelDefinitionException from assigning channels is
            // swallowed so saving continues; other exceptions propagate.
            base.OnSave();
            try
            {
                // MUST ASSGIN CHANNELS BEFORE EXPORT !!!
                this.channelDefinition.AssignChannels();
            }
            catch(ChannelDefinitionException)
            {
                ;
            }
            
        }
        
        
        protected override void AssignChannels()
        {
            channelDefinition.AssignChannels();
        }
        
        
        //Overriders PrimitiveTestSetup.CreateTestDataStream
        protected override TestDataStream CreateTestDataStream()
        {
            // The stream is sized by the primary sweep's sample count.
            return new TestDataStream(this.function.GetData(),
                                      this.function.Sweep.Primary.Sweep.SampleCount);
        }
        
        
        //Overriders PrimitiveTestSetup.AddChannelDataToInternalContext
        protected override void AddChannelDataToInternalContext(TestDataChunk chunk,
                                                                DatumDescriptorSet mask)
        {
            // dataSize is the number of samples in one primary sweep, and dataSizeCount is the
            // number of secondary steps, or 1 when the secondary sweep is disabled. Chunk rows are
            // laid out as dataSizeCount blocks of dataSize rows each.
            int dataSize      = this.function.Sweep.Primary.Sweep.SampleCount;
            int dataSizeCount = this.function.Sweep.Secondary.Sweep.Enabled ? 
                                this.function.Sweep.Secondary.Sweep.Count : 1;
            
            string primaryDatumName = this.function.Sweep.Primary.Sweep.DatumName;
            // When the synchronous or secondary sweep is disabled, string.Empty stands in for its
            // datum name.
            string primarySyncDatumName = (this.function.Sweep.Primary.Sweep.Synchronous.Enabled ? 
                                           this.function.Sweep.Primary.Sweep.Synchronous.DatumName : string.Empty);
            
            string secondaryDatumName = (this.function.Sweep.Secondary.Sweep.Enabled ? 
                                         this.function.Sweep.Secondary.Sweep.DatumName : string.Empty);
            
            
            // Each index i is one datum column; chunk.DataSamples[row][i] is that datum's value in
            // one sample row.
            for(int i = 0; i < chunk.Data.Count; ++i)
            {
                DatumDescriptor descriptor = chunk.Data[i];
                // Descriptors already in the mask are skipped.
                if(mask.IndexOf(descriptor) < 0)
                {
                    if(descriptor.Name == primaryDatumName ||
                       descriptor.Name == primarySyncDatumName)
                    {
                        // Primary and synchronous data repeat in every block, so only the first
                        // dataSize rows are kept as one vector. For example, with dataSize 5 and 3
                        // secondary steps, rows 0 to 4 are used.
                        IQualifiedDouble[][] vectors = new IQualifiedDouble[1][];
                        IQualifiedDouble[] vector = vectors[0] = new IQualifiedDouble[dataSize];
                        
                        int vectorSize = chunk.DataSamples.Length;
                        for(int j = 0; j < vector.Length; ++j)
                        {
                            // Rows missing from a short chunk are filled with the NaN constant
                            // marked invalid.
                            vector[j] = j < vectorSize ? 
                                        chunk.DataSamples[j][i] : nan;
                        }
                        VectorDataType dataType = new VectorDataType(new QualifiedDoubleVectorCollection(vectors),
                                                                     false, true);
                        // Each result is added as a named constant to the internal context and
                        // also registered through AddNamedVector.
                        this.internalContext.Add(new Constant(descriptor.Name, dataType));
                        AddNamedVector(descriptor, dataType);
                    }
                    else if(descriptor.Name == secondaryDatumName)
                    {
                        IQualifiedDouble[][] vectors = new IQualifiedDouble[dataSizeCount][];
                        int vectorSize = chunk.DataSamples.Length;
                        for(int j = 0; j < vectors.Length; ++j)
                        {
                            // The secondary value is constant within a block, so each step takes
                            // the first row of its block. With dataSize 5, steps 0, 1 and 2 read
                            // rows 0, 5 and 10.
                            int dataSampleIndex = j * dataSize;
                            
                            vectors[j] = new IQualifiedDouble[]{dataSampleIndex < vectorSize ? 
                                                                chunk.DataSamples[dataSampleIndex][i] : nan};
                        }
                        
                        VectorDataType dataType = new VectorDataType(new QualifiedDoubleVectorCollection(vectors),
                                                                     true, false);
                        this.internalContext.Add(new Constant(descriptor.Name, dataType));
                        AddNamedVector(descriptor, dataType);
                    }
                    else
                    {
                        // Any other datum gets one vector of dataSize values per secondary step.
                        // For example, step j=2, sample k=3 with dataSize 5 reads row 2*5+3 = 13;
                        // rows beyond the chunk become NaN.
                        IQualifiedDouble[][] vectors = new IQualifiedDouble[dataSizeCount][];
                        int vectorSize = chunk.DataSamples.Length;
                        
                        for(int j = 0; j < vectors.Length; ++j)
                        {
                            vectors[j] = new IQualifiedDouble[dataSize];
                            IQualifiedDouble[] vector = vectors[j];
                            for(int k = 0; k < vector.Length; ++k)
                            {
                                int dataSampleIndex = j * dataSize + k;
                                vector[k] = dataSampleIndex < vectorSize ? 
                                            chunk.DataSamples[dataSampleIndex][i] : nan;
                            }
                        }
                        
                        VectorDataType dataType = new VectorDataType(new QualifiedDoubleVectorCollection(vectors));
                        this.internalContext.Add(new Constant(descriptor.Name, dataType));
                        AddNamedVector(descriptor, dataType);
                    }
                }
            }
        }
        
        
        // --- PRIVATE METHODS ---
        
        private static string GetMainFrameModelName()
        {
            // Read from the global configuration, not from this setup.
            return Setup.GlobalContext.Configuration.MainFrame.Model;
        }
        
        
        // --- INTERNAL METHODS ---
        
        public override void GetSetupInfo(ref SetupInfo info)
        {
            IvSweepScriptFunction ss = this.function;
            
            // The Var2 start, step width and step count are copied even when the secondary sweep
            // is disabled.
            info.Var2Start = ss.Sweep.Secondary.Sweep.Start.Value;
            info.Var2StepWidth = ss.Sweep.Secondary.Sweep.StepWidth.Value;
            info.Var2StepCount = (int)ss.Sweep.Secondary.Sweep.StepCount.Value;
            
            SmuSecondarySweepSetup secondarySetup = this.Function.Sweep.Secondary.Sweep;
            
            if(secondarySetup.Enabled)
            {
                info.Var2Name = secondarySetup.DatumName;
                // Values are built by repeated addition. Start 0, width 0.5 and count 3 give 0,
                // 0.5, 1.0.
                double[] var2 = new double[info.Var2StepCount];
                
                var2[0] = info.Var2Start;
                for(int i = 1; i < var2.Length; ++i)
                    var2[i] = var2[i - 1] + info.Var2StepWidth;
            	
                info.Var2Values = var2;
            }
            else
            {
                // With the secondary sweep disabled, Var2Values is null and Var2Name is not set
                // here.
                info.Var2Values = null;
            }
        }
        
        
        // --- INTERNAL CONSTANTS ---
        
        private static readonly IQualifiedDouble nan = new FullScaleQualifiedDouble(double.NaN, new InvalidValidityQualifier());
    }
}
