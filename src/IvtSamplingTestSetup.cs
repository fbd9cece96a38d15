/*
 * Holds the setup for an I/V-t sampling test: a script function, a channel definition bound to
 * that function, and a stop condition script, alongside the base-class data process definition,
 * output and auto analysis. Import restores these from a transport package, choosing parameter
 * translators by the stored mainframe model. Export writes them back under the name "I/V-t
 * Sampling" in the same order. The channel definition is rebound to the function with Define
 * before it assigns channels, evaluates or packs. The stop condition script calls back into this
 * setup to parse operation macros and list data names, and sampled chunks become vector constants
 * padded to the sample count.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

using Agilent.B1500.Library;

using Agilent.B1500.Library.ServiceInterface;

using Agilent.B1500.DataModels;
using Agilent.B1500.ObjectModels;

using Agilent.B1500.Transport;
using Agilent.B1500.Transport.ServiceInterface;

using Agilent.B1500.Nls;

using Agilent.B1500.Scripting;

using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Functions;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
using Agilent.B1500.Instrumentation.Models.ValraNix.Functions;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;

using Agilent.B1500.Analysis.Methods;

using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    /// <summary>
    /// IvtSamplingTestのセットアップを示します。
    /// </summary>
    [FunctionModule(typeof(CodeModule), typeof(DataModule), typeof(PrivateProfile), ModificationControl = false)]
    [XmlRoot("IvtSamplingTestSetup", Namespace = "Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix")]
    [Guid("8B420158-3523-4413-973E-816794905905")]
	public class IvtSamplingTestSetup : PrimitiveTestSetup, IIvtSamplingTestSetup
	{
        /// <summary>
        /// Script function that the channel definition, the data stream and the stop condition all
        /// read from; it is also returned as BoundFunction.
        /// </summary>
        private IvtSamplingScriptFunction function;
        /// <summary>
        /// Channel definition tied to function; most uses call Define(function) first so that it
        /// refers to the current function.
        /// </summary>
        private IvtSamplingChannelDefinition channelDefinition;
        private IvtSamplingStopConditionScript stopConditionScript;

        /// <summary>
        /// <see cref="IvtSamplingTestSetup"/>のインスタンスを初期化します。
        /// </summary>
        public IvtSamplingTestSetup() : base(new IvtSamplingTestSetupProfile())
        {
            this.function = new IvtSamplingScriptFunction(Setup.GlobalContext);
            // The channel definition is built over the function just created, sharing the same
            // setup context.
            this.channelDefinition = new IvtSamplingChannelDefinition(Setup.GlobalContext, this.function);
            this.stopConditionScript = new IvtSamplingStopConditionScript();

            // Both callbacks point at this instance's private methods, so the stop condition
            // script parses data operation macros and lists the data names of this setup.
            this.stopConditionScript.SetParseOperationMacroTrier(TryParseOperationMacro);
            this.stopConditionScript.SetNamesGetter(CollectDataSourceWithoutAnalysisMacro);

        }

        /// <summary>
        /// <see cref="IvtSamplingTestSetup"/>のインスタンスを初期化します。
        /// </summary>
        /// <param name="context">セットアップ コンテキスト。</param>
        public IvtSamplingTestSetup(ISetupContext context) : base(new IvtSamplingTestSetupProfile())
        {
            Throw.ForNull(context);
            // Unlike the parameterless constructor, which builds a full function from the global
            // context, this one starts from the minimal function for the given context.
            this.function = IvtSamplingScriptFunction.CreateMinimum(context);
            this.channelDefinition = new IvtSamplingChannelDefinition(context, this.function);
            this.stopConditionScript = new IvtSamplingStopConditionScript();

            this.stopConditionScript.SetParseOperationMacroTrier(TryParseOperationMacro);
            this.stopConditionScript.SetNamesGetter(CollectDataSourceWithoutAnalysisMacro);

        }

        /// <summary>
        /// <see cref="IvtSamplingTestSetup"/>のインスタンスを初期化します。
        /// </summary>
        /// <param name="x">インスタンス ソース。</param>
        protected IvtSamplingTestSetup(IvtSamplingTestSetup x) : base(x)
        {
            // Each part is cloned separately, and the cloned channel definition is then rebound
            // with Define to the cloned function.
            this.function = (IvtSamplingScriptFunction)((IvtSamplingScriptFunction)x.function).Clone();
            this.channelDefinition = (IvtSamplingChannelDefinition)x.channelDefinition.Clone();
            this.channelDefinition.Define(this.function);
            this.stopConditionScript = (IvtSamplingStopConditionScript)x.stopConditionScript.Clone();
            // The callbacks are registered again so that the cloned stop condition script calls
            // this instance.
            this.stopConditionScript.SetParseOperationMacroTrier(TryParseOperationMacro);
            this.stopConditionScript.SetNamesGetter(CollectDataSourceWithoutAnalysisMacro);
        }

        /// <inheritdoc />
        [XmlIgnore]
        IIvtSamplingScriptFunction IIvtSamplingTestSetup.Function
        {
            get { return this.function; }
        }

        /// <summary>
        /// IvtSamplingScriptFunctionを定義します。
        /// </summary>
        [XmlIgnore]
        public IvtSamplingScriptFunction Function
        {
            get { return this.function; }
        }

        /// <inheritdoc />
        [XmlIgnore]
        IIvtSamplingChannelDefinition IIvtSamplingTestSetup.ChannelDefinition
        {
            // Define runs on every read, so callers get the definition bound to the current
            // function.
            get { return this.channelDefinition.Define(function); }
        }

        /// <inheritdoc />
        [XmlIgnore]
        IOptionalDataSymbolDefinition IIvtSamplingTestSetup.OptionalDataSymbolDefinition
        {
            get { return this.channelDefinition.OptDataSymDef; }
        }

        /// <inheritdoc />
        [XmlIgnore]
        IIvtSamplingStopConditionScript IIvtSamplingTestSetup.StopConditionScript
        {
            get { return this.stopConditionScript; }
        }

        /// <inheritdoc />
        protected override IMeasurementFunction BoundFunction
        {
            get { return this.function; }
        }

        /// <inheritdoc/>
        public byte[] PackageIO
        {
            get
            {
                // The getter serializes the package image into a memory buffer and returns its
                // bytes. The setter ignores null and otherwise reads the image back from the given
                // bytes.
                using (var writer = new MemoryStream())
                {
                    WritePackageImage(writer);

                    return writer.ToArray();
                }
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                using (var reader = new MemoryStream(value))
                {
                    ReadPackageImage(reader);
                }
            }
        }

        /// <summary>
        /// 自動解析バインディング。PLUGIN の場合は null。
        /// </summary>
        [XmlIgnore]
        public override AutoAnalysisSetup.Binding AutoAnalysisBinding
        {
            get
            {
                // This is always null, and the setter discards any value, so no auto analysis
                // binding is held through this property.
                return null;
            }
            set
            {
            }
        }

        /// <inheritdoc/>
        public override object Clone()
		{
            // Cloning goes through the protected copy constructor, which copies the function, the
            // channel definition and the stop condition script.
            return new IvtSamplingTestSetup(this);
		}

        /// <inheritdoc/>
        public override void Preset()
        {
            base.Preset();
            // After the base preset, the function is preset against the global setup context.
            this.function.Preset(Setup.GlobalContext);
        }
 
		/// <inheritdoc/>
        public override void Evaluate(IScriptContext context)
        {

            // チャンネル定義の評価
            channelDefinition.Define(function).AssignChannels(context);

            // チャンネルオブジェクトの評価
            function.Evaluate(context);

            // 停止条件の評価
            stopConditionScript.Evaluate(context);

            // 出力の評価
            output.Evaluate(context);

        }

        /// <inheritdoc/>
        public override void Import(Agilent.B1500.Transport.PrimitiveTestSetup package)
        {
            // A null package is rejected before the try block, so it is not wrapped as an import
            // failure.
            Throw.ForNull(package);

            // NlsException and SystemException from any step below are rethrown as
            // PackageImportFailureException carrying the package name; other exception types pass
            // through unchanged.
            try
            {
                IParameterPack pack = package.CreateTestParameterPack();

                //
                // mainframe variation
                //
                IParameterTranslatorSet translators;
                // The translator set follows the mainframe model written by Export. A missing
                // parameter and a null value both fall back to the set for an empty model name.
                Parameter mfp = pack.Parameters["Context.MainFrame"];
                if (mfp != null)
                {
                    string mainFrameparam = null;
                    mfp.GetValue(ref mainFrameparam);
                    if (mainFrameparam != null)
                    {
                        translators = Setup.GetTranslatorSetFrom(mainFrameparam);
                    }
                    else
                    {
                        translators = Setup.GetTranslatorSetFrom(string.Empty);
                    }
                }
                else
                {
                    translators = Setup.GetTranslatorSetFrom(string.Empty);
                }

                var cf = this.function;
                // The channel definition is unpacked first, bound to the function, using only the
                // mainframe translators.
                channelDefinition.Define(cf).Unpack(pack, translators);

                //
                // Import時にのみ MV-ADU は Port でダミーを使い、Monitor で本物を使う可能性があるので
                // 両 TranslationSet を仮構築している。
                //
                using (var bypass = new IvtSamplingChannelUnitBypass(this.channelDefinition))
                {
                    // Port and monitor unit parameters both go through the same bypass
                    // translation, and the bypass is disposed right after the function is
                    // unpacked.
                    TranslationSet translations = new TranslationSet();
                    translations.Add("Measurement.Port.Unit", bypass.Translation);
                    translations.Add("Measurement.Monitor.Unit", bypass.Translation);
                    cf.Unpack(pack, translations, translators);
                }

                // ポートスクリプトとモニタチャンネル定義の同期
                channelDefinition.SyncPortScripts();

                // The remaining parts are unpacked in the same order that Export packs them,
                // ending with the stop condition script.
                this.dataProcessDefinition.Unpack(pack);
                this.output.Unpack(pack);
                this.autoAnalysis.Bound.Unpack(pack, "AutoAnalysis");

                this.stopConditionScript.Unpack(pack);
            }
            catch (NlsException e)
            {
                throw new PackageImportFailureException(package.Name, e);
            }
            catch (SystemException e)
            {
                throw new PackageImportFailureException(package.Name, e);
            }
        }

        /// <inheritdoc/>
        public override void Export(out Agilent.B1500.Transport.PrimitiveTestSetup package)
        {

            // 初期化
            package = new Agilent.B1500.Transport.PrimitiveTestSetup("I/V-t Sampling");
            // The mainframe model name is written first so that Import can pick the matching
            // translator set.
            IParameterPack pack = package.CreateTestParameterPack();

            //
            // mainframe variation
            //
            pack.AddParameter("Context.MainFrame", 0, GetMainFrameModelName());


            // チャンネル定義：スクリプトの情報を含むのでパッケージング順不同
            var cf = this.function;
            // Channels are assigned after rebinding to the function, so the packed definition
            // reflects the current scripts. Unlike OnSave, a ChannelDefinitionException here
            // reaches the caller.
            channelDefinition.Define(cf).AssignChannels();
            channelDefinition.Pack(pack);

            // スクリプト
            cf.Pack(pack);

            // データ演算定義
            this.dataProcessDefinition.Pack(pack);
            // 出力定義
            this.output.Pack(pack);
            // 自動解析定義 (Mandatory)
            this.autoAnalysis.Bound.Pack(pack, "AutoAnalysis");

            // 停止条件定義
            this.stopConditionScript.Pack(pack);

        }

        /// <inheritdoc />
        public override ResourceLabelTable CreateResourceLabels()
        {
            ResourceLabelTable table = new ResourceLabelTable();

            // Each channel entry adds its own labels to the one shared table, and an empty channel
            // definition yields an empty table.
            for (int i = 0; i < channelDefinition.Count; ++i)
            {
                channelDefinition[i].PoolResourceLabel(table);
            }

            return table;
        }


        /// <summary>
        /// OnSave 時にチャンネル定義のクローズ処理をする。
        /// チャンネル定義の整合性エラーは黙殺する。
        /// </summary>
        protected override void OnSave()
        {
            base.OnSave();

            try
            {
                // Unlike the AssignChannels override below, a ChannelDefinitionException raised
                // here never reaches the caller.
                this.channelDefinition.AssignChannels();
            }
            catch (ChannelDefinitionException)
            {
                // 保存してしまう場合のエラー抑止
            }
        }

        /// <inheritdoc />
        protected override void AssignChannels()
        {
            this.channelDefinition.AssignChannels();
        }

        /// <inheritdoc />
        protected override TestDataStream CreateTestDataStream()
        {
            // The stream takes the function's data descriptors, the configured sample count, and a
            // stop condition built from the same sampling settings.
            return new TestDataStream(this.function.GetData(), this.function.Sampling.SampleCount, this.stopConditionScript.Create(this.function.Sampling));
        }

        /// <inheritdoc />
        protected override void AddChannelDataToInternalContext(TestDataChunk chunk, DatumDescriptorSet mask)
        {
            // n is the configured sample count, and every vector built below has exactly n entries
            // whatever the number of samples in the chunk.
            int n = this.function.Sampling.SampleCount;
            for (int i = 0; i < chunk.Data.Count; ++i)
            {
                var descriptor = chunk.Data[i];

                // Only descriptors absent from the mask get a vector here; masked ones are
                // skipped.
                if (mask.IndexOf(descriptor) < 0)
                {
                    IQualifiedDouble[][] vectors = new IQualifiedDouble[1][];
                    int count = chunk.DataSamples.Length;
                    IQualifiedDouble[] vector = vectors[0] = new IQualifiedDouble[n];
                    for (int j = 0; j < vector.Length; ++j)
                    {
                        // Entry j is the i-th datum of sample j. With n = 5 and 3 samples, entries
                        // 0 to 2 hold data and entries 3 and 4 hold nan; samples beyond n are
                        // dropped.
                        vector[j] = j < count ? chunk.DataSamples[j][i] : nan;
                    }
                    VectorDataType data = new VectorDataType(new QualifiedDoubleVectorCollection(vectors));

                    // The same vector is registered both as a named constant in the internal
                    // context and as a named vector.
                    internalContext.Add(new Constant(descriptor.Name, data));
                    AddNamedVector(descriptor, data);
                }
            }
        }

        /// <inheritdoc />
        protected override void PostCollectDataReference(DatumDescriptorSet data)
        {
            this.stopConditionScript.CollectData(data);
        }

        /// <summary>
        /// テスト対象データに対するデータ演算マクロ構文を解釈し、式オブジェクトを得る。
        /// </summary>
        /// <param name="target">テスト対象データ</param>
        /// <returns>式オブジェクト</returns>
        private Expression TryParseOperationMacro(IDatumDescriptor target)
        {
            //
            // データ解析マクロ
            //
            IScriptContext context = CreateInternalContext();
            // Macros are looked up per data source from the data process definition's operation
            // macros.
            MacroDefinitionSet macros = this.dataProcessDefinition.OperationMacros;

            // データソース
            DatumDescriptorSet datasrc = CollectDataSourceWithoutAnalysisMacro();

            //
            // 演算
            //
            for (int i = 0; i < datasrc.Count; ++i)
            {
                DatumDescriptor d = datasrc[i];

                // A source without a macro becomes a placeholder vector constant so that its name
                // resolves while parsing, and a source with one becomes a function macro.
                MacroDefinition m = macros.Find(d);
                if (m == null)
                {
                    context.Add(new Constant(d.Name, new VectorDataType(new QualifiedDoubleVectorCollection(1))));
                }
                else
                {
                    context.Add(m.ToFunctionMacro());
                }

                // The loop stops at the target, so its procedure is parsed with only the target
                // and the sources listed before it. If the target has no macro, or is not among
                // the sources, the result is null.
                if (d.Equals(target))
                {
                    var tm = macros.Find(target);
                    return tm != null ? context.Parse(tm.Procedure) : null;
                }
            }

            return null;
        }

        /// <summary>
        /// Both duplicate-name exceptions are caught and turned into an empty descriptor set, so
        /// callers such as the stop condition script get no names instead of an exception.
        /// </summary>
        private DatumDescriptorSet CollectDataSourceWithoutAnalysisMacro()
        {
            // データ群
            try
            {
                // The set starts from the bound function's data descriptors, then the operation
                // macros adjust it.
                DatumDescriptorSet datasrc = this.BoundFunction.CollectData();

                // データ解析マクロ (ASSIGN/REMOVE を適用した後のデータ定義を反映する)
                this.dataProcessDefinition.OperationMacros.CollectData(datasrc);

                return datasrc;
            }
            catch (Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface.DuplicateDataNameException)
            {
                // この例外は DefinitionPanel で捕捉されるのでここでは黙殺しておく
                return new DatumDescriptorSet();
            }
            catch (DuplicateMacroNameException)
            {
            	// この例外は DefinitionPanel で捕捉されるのでここでは黙殺しておく
                return new DatumDescriptorSet();
            }
         }

        /// <summary>
        /// 現在のメインフレームのモデル名を取得する。
        /// </summary>
        /// <returns>モデル名</returns>
        private static string GetMainFrameModelName()
        {
            // Read from the global setup context configuration, not from a context passed to a
            // constructor.
            return Setup.GlobalContext.Configuration.MainFrame.Model;
        }

        /// <summary>
        /// Shared filler for missing samples: NaN marked with an invalid validity qualifier.
        /// </summary>
        private static readonly IQualifiedDouble nan = new FullScaleQualifiedDouble(double.NaN, new InvalidValidityQualifier());
    }
}
