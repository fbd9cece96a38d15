/*
 * Holds an ordered sequence of monitor entries and evaluates, packs and unpacks them as one group.
 * Evaluate passes the context to each entry that is a script, in sequence order. Pack records each
 * SMU monitor entry's unit under that entry's sequence position, then lets the entry add its own
 * parameters. Unpack reads those unit records back, finds the matching entry by unit and moves it
 * to the recorded position before it reads its parameters, so the sequence order follows the
 * package.
 */
namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    using System;
    using Agilent.B1500.ObjectModels;
    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
    using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
    using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
    using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
    using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
    using Agilent.B1500.Transport;

    /// <summary>
	/// [概括]
	///		IVT 取样监控脚本。
	/// </summary>
    /// <remarks>
    /// [目的]
    ///		脚本和设置实例主要用于配置基础组件释放和设置过程中使用的配置信息与规范。
    ///		
    ///		实例包含了若干在执行⇔注册时正确地设置来自应用的脚本与其它用户提供的规范的成员。若成员无效
    ///		或未能进行计算，那么在提交给仪器层之前，对此实例的显式或隐式地验证将会失败而不在外面留下
    ///		一致的绑定。
    /// 
    ///		然而，在验证或应用程序模型设置时的状态将可以被检测而不会引发异常。实例将暴漏与词法范围内
    ///		已注册的计算和命名实体相关的信息，并且将提供一种不用验证而修改使用这些计算和名称的途径。
    /// </remarks>
	public class IvtSamplingMonitorScript
		:
			IvtSamplingMonitorSetup,
			ServiceInterface.IIvtSamplingMonitorScript
	{
	/// <summary>
	/// Starts with a null setup context and a new, empty monitor sequence.
	/// </summary>
	public IvtSamplingMonitorScript()
		:
			base(
				new NullSetupContext(),
				new MonitorScriptSequence()
				)
		{}

	/// <summary>
	/// Used by Clone; the base class does the copying.
	/// </summary>
	protected IvtSamplingMonitorScript(IvtSamplingMonitorScript x)
		:
			base(x)
		{}

    //
    //	实现的接口成员
    //
    /// <summary>
    /// 脚本监视子序列对象。
    /// </summary>
    ServiceInterface.IMonitorScriptSequence ServiceInterface.IMultiChannelSmuMonitorScript.Sequence { get { return (ServiceInterface.IMonitorScriptSequence)Sequence; } }

    /// <summary>
    /// 克隆当前对象。
    /// </summary>
    /// <returns>当前实例的副本。</returns>
    public override object Clone()
        {
        return new IvtSamplingMonitorScript(this);
        }


    //
    //	实现的脚本成员
    //
    /// <summary>
    /// 脚本执行入口点。
    /// </summary>
    /// <param name="context">脚本执行状态。</param>
    public void Evaluate(IScriptContext context)
        {
        Throw.ForNull(context);

        // Entries that do not implement IScript are skipped.
        for (int i = 0; i < Sequence.Count; i++)
            {
            IScript evaluee = Sequence[i] as IScript;
            if (evaluee != null)
                {
                evaluee.Evaluate(context);
                }
            }
        }

    /// <summary>
    /// 脚本参数打包入口点。
    /// </summary>
    /// <param name="package">参数包。</param>
    public void Pack(IParameterPack package)
        {
        for (int i = 0; i < Sequence.Count; i++)
            {
            // Only SMU monitor entries are written. The index i is the entry's position in the
            // whole sequence, which Unpack later uses as its target position.
            SmuIvMonitorScript monitor = Sequence[i] as SmuIvMonitorScript;
            if (monitor != null)
                {
                package.AddParameter("Measurement.Monitor.Unit", i, monitor.SmuDscr.ToString());
                monitor.Pack(package, i);
                }
            }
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
    /// <param name="translations">参数名转换器集合。</param>
    /// <param name="translators">参数翻译器集合。</param>
    public void Unpack(IParameterPack package, TranslationSet translations, IParameterTranslatorSet translators)        
        {
        int[] indices = package.Parameters.IndicesOf("Measurement.Monitor.Unit");
        // No more records are processed than there are entries in the sequence.
        for (int i = 0, M = Math.Min(indices.Length, Sequence.Count); i < M; i++)
            {
            Parameter p = package.Parameters[indices[i]];
            // A record whose position lies past the end of the sequence is ignored.
            if (p.Index >= Sequence.Count)
                {
                continue;
                }

            string name = null;
            p.GetValue(ref name);
            SmuDescriptor member = null;
            string translated = translations["Measurement.Monitor.Unit"].Translate(name);
            try
                {
                // Text that does not parse as a real SMU becomes a virtual descriptor, so scripted
                // unit names can still be matched.
                member = SmuDescriptor.Parse(translated);
                }
            catch (ArgumentException)
                {
                member = SmuDescriptor.CreateVirtual(translated);
                }

            // Example: records A at 0 and B at 1 against the sequence [B, A]. A is found at 1 and
            // moved to 0, giving [A, B], and B is then already at 1. A unit that is not in the
            // sequence is skipped.
            int index = Sequence.IndexOf(member);
            if (index >= 0)
                {
                Sequence.Move(index, p.Index);
                SmuIvMonitorScript monitor = Sequence[p.Index] as SmuIvMonitorScript;
                monitor.Unpack(package, p.Index, translators);
                }
            }
        }
    }
}
