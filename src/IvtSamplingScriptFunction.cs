/*
 * Builds a setup function from eight part scripts (port, sampling, bias, monitor, ADC, wait, SPGU
 * and selector relay) handed to the base class. Each part is exposed with its concrete type by
 * casting the base member. Evaluate, Pack and Unpack pass the call on to the parts in a fixed
 * order, starting with the port. CreateMinimum produces a ready function holding one channel,
 * taken from the first configured SMU or a virtual one when none is configured, with that channel
 * voltage-biased and sampled.
 */
namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
	using System;
	using Agilent.B1500.ObjectModels;
	using Agilent.B1500.Instrumentation.Models.ValraNix.Functions;
	using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;
	using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
	using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
    using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
	using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
	using Agilent.B1500.Transport;

    /// <summary>
	/// [概括]
	///		IVT取样脚本函数。
	/// </summary>
    /// <remarks>
    /// [目的]
    ///		在执行序列中抽象设置在IvtSampling单元上的行为，以实现IV序列的应用程序模型a setup sequence.
    /// </remarks>
	public class IvtSamplingScriptFunction
		:
			IvtSamplingSetupFunctionBase,
			IIvtSamplingScriptFunction
	{
	/// <summary>
	/// 创建脚本函数上下文的基础设施。
	/// </summary>
	/// <param name="context">创建脚本函数堆栈的客户端上下文。</param>
	public static IvtSamplingScriptFunction CreateMinimum(ISetupContext context)
		{
		// Checked here because FabricateMinimum reads context.Configuration without a check of its
		// own.
		Throw.ForNull(context);

		return FabricateMinimum(context);
		}

	/// <summary>
	/// Binds to the global setup context.
	/// </summary>
	public IvtSamplingScriptFunction()
		:
			this(Setup.GlobalContext)
		{}

	/// <summary>
	/// Each part passed here must be of the type its typed property below casts to, or that
	/// property throws an invalid cast.
	/// </summary>
	public IvtSamplingScriptFunction(ISetupContext context)
		:
			base(
				context,
				new MultiChannelPortScript(),
				new SmuSamplingScript(),
				new MultiChannelBiasScript(),
				new IvtSamplingMonitorScript(),
				new AdcScript(),
				new WaitTimeScript(),
				new MultiChannelSpguScript(),
				new SelectorSemiconductorRelayScript()
				)
		{
        /*
         * 此构造函数作为父类的公共构造函数的转发中介。
         */
		}

	/// <summary>
	/// Used by Clone; the base class copies the parts.
	/// </summary>
	protected IvtSamplingScriptFunction(IvtSamplingScriptFunction x)
		:
			base(x)
		{}

    //
    //	实现的接口成员
    //
    /// <summary>
    /// IIvtSamplingScriptFunction：IV序列通道设备层。
    /// </summary>
    IMultiChannelPortScript IIvtSamplingScriptFunction.Port { get { return Port; } }
    
    /// <summary>
    /// IvtSamplingScriptFunction的端口部分。
    /// </summary>
    public MultiChannelPortScript Port { get { return (MultiChannelPortScript)base.Port; } }

    /// <summary>
    /// IIvtSamplingScriptFunction：SMU序列脚本。
    /// </summary>
    ISmuSamplingScript IIvtSamplingScriptFunction.Sampling { get { return Sampling; } }
    
    /// <summary>
    /// IvtSamplingScriptFunction的取样部分。
    /// </summary>
    public SmuSamplingScript Sampling { get { return (SmuSamplingScript)base.Sampling; } }

    /// <summary>
    /// IIvtSamplingScriptFunction：IV序列偏置脚本偏置。
    /// </summary>
    IMultiChannelBiasScript IIvtSamplingScriptFunction.Bias { get { return Bias; } }
    
    /// <summary>
    /// IvtSamplingScriptFunction的偏置部分。
    /// </summary>
    public MultiChannelBiasScript Bias { get { return (MultiChannelBiasScript)base.Bias; } }

    /// <summary>
    /// IIvtSamplingScriptFunction：IV序列监控脚本监控。
    /// </summary>
    IIvtSamplingMonitorScript IIvtSamplingScriptFunction.Monitor { get { return Monitor; } }
    
    /// <summary>
    /// IvtSamplingScriptFunction的监测部分。
    /// </summary>
    public IvtSamplingMonitorScript Monitor { get { return (IvtSamplingMonitorScript)base.Monitor; } }


    /// <summary>
    /// IIvtSamplingScriptFunction：IV序列ADC脚本ADC。
    /// </summary>
    IAdcScript IIvtSamplingScriptFunction.Adc { get { return Adc; } }
    
    /// <summary>
    /// IvtSamplingScriptFunction的ADC部分。
    /// </summary>
    public AdcScript Adc { get { return (AdcScript)base.Adc; } }

    /// <summary>
    /// IIvtSamplingScriptFunction：IV序列时等待脚本时等待。
    /// </summary>
    IWaitTimeScript IIvtSamplingScriptFunction.Wait { get { return Wait; } }
    
    /// <summary>
    /// IvtSamplingScriptFunction的等侍部分。
    /// </summary>
    public WaitTimeScript Wait { get { return (WaitTimeScript)base.Wait; } }

    /// <summary>
    /// IIvtSamplingScriptFunction：IV序列SPGU脚本SPGU。
    /// </summary>
    IMultiChannelSpguScript   IIvtSamplingScriptFunction.Spgu { get { return Spgu; } }
    
    /// <summary>
    /// IvtSamplingScriptFunction的SPGU部分。
    /// </summary>
    public MultiChannelSpguScript   Spgu { get { return (MultiChannelSpguScript)base.Spgu; } }

    /// <summary>
    /// IIvtSamplingScriptFunction：IV序列选择器继电器脚本继电器。
    /// </summary>
    ISelectorSemiconductorRelayScript   IIvtSamplingScriptFunction.SelectorRelay { get { return SelectorRelay; } }

    /// <summary>
    /// IvtSamplingScriptFunction的选择器半导体继电器部分。
    /// </summary>
    public SelectorSemiconductorRelayScript   SelectorRelay { get { return (SelectorSemiconductorRelayScript)base.SelectorRelay; } }


    //
    //	实现的超类成员
    //
    /// <summary>
    /// 复制当前实例。
    /// </summary>
    /// <returns>当前实例的副本。</returns>
    public override object Clone()
        {
        // Returns a copy made through the protected copy constructor.
        return new IvtSamplingScriptFunction(this);
        }

    /// <summary>
    /// 元素校验
    /// </summary>
    public void Inspect()
        {
        }

    /// <summary>
    /// 脚本默认执行策略。
    /// </summary>
    /// <param name="context">堆栈帧。</param>
    public void Evaluate(IScriptContext context)
        {
        Throw.ForNull(context);

        // Parts are evaluated in this order with the same context. An exception from one part
        // stops the parts after it.
        Port.Evaluate(context);
        Sampling.Evaluate(context);
        Bias.Evaluate(context);
        Monitor.Evaluate(context);
        Adc.Evaluate(context);
        Wait.Evaluate(context);
        Spgu.Evaluate(context);
        SelectorRelay.Evaluate(context);
        }

    /// <summary>
    /// 脚本参数打包入口点。
    /// </summary>
    /// <param name="package">参数包。</param>
    public void Pack(IParameterPack package)
        {
        // Seven parts write to the package, in this order; the wait part is not packed.
        Port.Pack(package);
        Sampling.Pack(package);
        Bias.Pack(package);
        Monitor.Pack(package);
        Adc.Pack(package);
        Spgu.Pack(package);
        SelectorRelay.Pack(package);
        }

    /// <summary>
    /// 脚本参数释包入口点。
    /// </summary>
    /// <param name="package">参数包。</param>
    [Obsolete("Use Unpack(:IPackage, :IParameterTranslatorSet) instead")]
    public void Unpack(IParameterPack package)
        {
        // Uses a new translation set and default translators.
        Unpack(package, new TranslationSet(), new DefaultParameterTranslatorSet());
        }

    /// <summary>
    /// 脚本参数释包入口点。
    /// </summary>
    /// <param name="package">参数包。</param>
    /// <param name="translations">脚本转换器。</param>
    public void Unpack(IParameterPack package, TranslationSet translations, IParameterTranslatorSet translators)
        {
        // Only the port and monitor parts receive the translations and translators. The other
        // parts read the package through their single-argument Unpack.
        Port.Unpack(package, translations, translators);
        Sampling.Unpack(package);
        Bias.Unpack(package);
        Monitor.Unpack(package, translations, translators);
        Adc.Unpack(package);
        Spgu.Unpack(package);
        SelectorRelay.Unpack(package);
        }


    /// <summary>
    /// 创建最小的（仅含有一个通道）的IV序列脚本函数引用。
    /// </summary>
    /// <param name="context">IV脚本函数反应堆。</param>
    private static IvtSamplingScriptFunction FabricateMinimum(ISetupContext context)
        {
        // Reads the SMU descriptors from the configuration map of the given context.
        SmuDescriptorSet descriptors = context.Configuration.Map.GetSmuDescriptors();
        IvtSamplingScriptFunction foundInstance = new IvtSamplingScriptFunction(context);

        // With no configured SMU a virtual descriptor is made from 1; otherwise the first listed
        // SMU is used.
        SmuDescriptor free = descriptors.Count == 0 ? SmuDescriptor.CreateVirtual(1) : descriptors[0];
        // The unit is put at the front of the port sequence and then added to the bias sequence.
        foundInstance.Port.Sequence.Insert(0, free);

        SmuIvBiasSetup biasSetup = foundInstance.Bias.Sequence.Add(free) as SmuIvBiasSetup;
        // When the added bias entry is an SMU IV bias setup, voltage bias is selected and marked
        // for sampling. Any other entry type is left as it was added.
        if (biasSetup != null)
            {
            biasSetup.Bias = biasSetup.VBias;
            biasSetup.VBias.Sampling = true;
            }
        return foundInstance;
        }
    }
}
