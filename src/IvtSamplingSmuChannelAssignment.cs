/*
 * Ties one channel of a sampling definition to an SMU port script. The assignment keeps a unit, an
 * optional unit script, an operating mode, and current and voltage signal names, and it moves them
 * to and from the port. A unit script stands for the unit as text; it is evaluated in a script
 * context or turned into a virtual descriptor. RecallUnit reads the unit and script from the port,
 * and SyncPortScript writes them back. Checks cover distinct signal names and the modes each unit
 * kind allows, while a replaceable query delegate decides which SMUs are acceptable.
 */
namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    using System;
    using Agilent.B1500.DataModels;
    using Agilent.B1500.ObjectModels;
    using Agilent.B1500.Scripting;
    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
    using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
    using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
    using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
    using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
    using Agilent.B1500.Transport;

	/// <summary>
	/// [概括]
	///		IVT取样SMU通道定义项。
	/// </summary>
    /// <remarks>
    /// [目的]
    ///		中间类，实现构成IvtSamplingChannelDefinition对象的脚本特化项的成员变量、行为，这些脚本化项
    ///		根据IvtSamplingScriptFunction提供的脚本和端口成员放置在脚本函数原型中。
    /// </remarks>
	public class IvtSamplingSmuChannelAssignment
		:
			IvtSamplingChannelAssignment
	{
    /// <summary>
	/// [概括]
	///		SMU通道操作模式。
	/// </summary>
    /// <remarks>
    /// [目的]
    ///		标明实例支持的操作模式的元素，这些模式规定了哪个设备将存取被分配通道。
    ///		公共模式是指其SMU，GNDU，VSU，IVSU合法地存取得到的模式。I模式仅由VMU使用。此类
    ///		也维护一组模式词汇表以及能够安全地存取全局共享数据的特定工厂方法。
    /// </remarks>
    public class    OpMode  {
        public  static readonly IDescriptor     I;
        public  static readonly IDescriptor     V;
        public  static readonly IDescriptor     Common;
        public  static readonly IDescriptorSet  Set;

        /// <summary>
        /// The three modes are created once and kept in Set in the order I, V, COMMON, which is
        /// also the order FindInSet searches.
        /// </summary>
        static OpMode()  {
            DescriptorSet   set = new DescriptorSet();
            set.Add(I = new Descriptor("I"));
            set.Add(V = new Descriptor("V"));
            set.Add(Common = new Descriptor("COMMON"));
            Set = set;
            }
    
    /// <summary>
    /// 根据名称查找模式。
    /// </summary>
    /// <param name="value">操作模式的名称。</param>
    /// <returns>一个操作模式或空引用（如果给定的名称在集合中不存在）。</returns>
        public static IDescriptor FindInSet(string value)   {
            // Matches by exact, case-sensitive text; an unknown name returns null.
            for (int i = 0; i < Set.Count; i++)  {
                if (Set[i].ToString() == value)  {
                    return Set[i];
                    }
                }
            return null;
            }
        }

    /// <summary>
    /// 搜索于指定类别内的SMU单元集
    /// </summary>
    /// <param name="unit"></param>
    /// <returns></returns>
    public	delegate SmuDescriptorSet   SmuQuery(SmuDescriptor unit);
	//
	//	成员变量
	//
	private	SmuPortScript           port;
    /// <summary>
    /// Returns the SMUs this assignment may use; both Units and Verify go through it.
    /// </summary>
    private SmuQuery                querySmus;

    /// <summary>
    /// The base call runs before the null check, so each argument guards against a null port and
    /// the check below can then throw its own error.
    /// </summary>
    public IvtSamplingSmuChannelAssignment(SmuPortScript port)
        :
            base(
                port == null ? null : port.SmuDscr,
                port == null ? string.Empty : port.SmuDscrScript,
                port == null ? string.Empty : port.SmuDscr.IName,
                port == null ? string.Empty : port.SmuDscr.VName,
                OpMode.Common
                )
        {
        Throw.ForNull(port);
        this.port = port;
        // 单一的；用户未提供覆盖查询管理器
        querySmus = new SmuQuery(Fallback);

        if (unit.Qualifier is VmuQualifier) mode = OpMode.I;
        }

    /// <summary>
    /// 复制行为的基础设施。
    /// </summary>
    /// <param name="x"></param>
    protected IvtSamplingSmuChannelAssignment(IvtSamplingSmuChannelAssignment x)
        :
            base(x)
        {
        // The port is cloned so the copy does not share it. The query resets to Fallback, so a
        // delegate set through SetSmuQuery is not copied, and the unit and script are taken from
        // the cloned port.
        port = (SmuPortScript)((VolatileObject)x.port).Clone();
        querySmus = new SmuQuery(Fallback);

        unit = port.SmuDscr;
        unitScript = port.SmuDscrScript;
        }

    //
    //	公共的接口
    //
	public override ChannelUnitPortSetup   Port { get { return port; } }

    public SmuDescriptor SmuUnit
        {
        // The cast throws if unit holds a descriptor that is not an SMU descriptor.
        get { return (SmuDescriptor)unit; }
        set { unit = value; }
        }

    /// <summary>
    /// IvtSamplingSmuChannelAssignment对象的语义是存取SMU可兼容的请求单元的设置端口。
    /// </summary>
	public override IResourceDescriptorSet Units { get { return querySmus(SmuUnit); } }

    /// <summary>
    /// 当前与此通道每个ADC输出相关的信号名。
    /// </summary>
	public override string	IName
		{
		// An empty override falls back to the unit's own name and stores it, so later changes to
		// the unit's name are not seen once a name is stored.
		get { return iName.Length > 0 ? iName : iName = SmuUnit.IName; }

		set { SetIName(value); }
		}

    /// <summary>
    /// 当前与此通道实际输出相关的信号名。
    /// </summary>
	public override string	VName
		{
		// Uses the same fallback and storing as IName, with the unit's voltage name.
		get { return vName.Length > 0 ? vName : vName = SmuUnit.VName; }

		set { SetVName(value); }
		}

    public override IDescriptorSet Modes { get { return OpMode.Set; } }
    //
    //	公共的覆盖方法
    //
    /// <summary>
    /// 分配信号名的副本。
    /// </summary>
    /// <returns>当前实例的副本。</returns>
    public override object Clone()
        { return new IvtSamplingSmuChannelAssignment(this); }

    /// <summary>
    /// 对于冲崔的内部校验。
    /// </summary>
    /// <remarks>
    /// 包含以下检查：
    /// <ol>
    /// <li>判定实例的名称是否互异，否则抛出DuplicateChannelDataNameException异常。</li>
    /// </ol>
    /// </remarks>
	public override void Verify()
        {
        // Both names are read through their getters, so an empty override is compared after it
        // falls back to the unit's name.
        if (IName == VName)
            throw new DuplicateChannelDataNameException(IName);
        }

    /// <summary>
    /// 校验前设置前端校验。
    /// </summary>
    /// <remarks>
    /// 此函数对资源和操作模式执行一致性检查：
    /// <ul>
    /// <li>VerifyForGndu() 如果指定GNDU单元但未选择通用模式，则抛出
    ///     SmuGnduNotCommonModeException。</li>
    /// <li>VerifyForVsu() 如果指定VSU单元但未选择通用或V模式，则抛出
    ///     VsuNotVOrCommonModeException。</li>
    /// <li>VerifyForVmu() 如果指定了VMU但不是I模式，则抛出异常VmuNotConstantIModeException。</li>
    /// </ul>
    /// </remarks>
    public override void VerifyConsistency()
        {
        // Rules: GNDU needs COMMON, VSU needs COMMON or V, and VMU needs I. Any other unit kind
        // accepts any mode.
        VerifyForGndu();
        VerifyForVsu();
        VerifyForVmu();
        }

    /// <summary>
    /// 此函数实现由unitScript成员维持的引用语义。unit成员的新值是作为最近一次校验过的已评估的
    /// unitScript存取状态时的副本。
    /// </summary>    
    public override void SymbolizeUnit()
        {
        // With a script, the unit becomes a virtual descriptor built from the current unit and the
        // script text. The signal-name overrides are then written into whichever unit is current.
        if (unitScript != null)
            {
            unit = SmuDescriptor.CreateVirtual(SmuUnit, unitScript);
            }
        OverwriteUnitIvName();
        }

    /// <summary>
    /// 与端口对象恢复当前引用状态。
    /// </summary>
    public override void RecallUnit()
        {
        // Discards local changes to the unit and script and takes the port's values.
        unit = port.SmuDscr;
        unitScript = port.SmuDscrScript;
        }

    /// <summary>
    /// 将当前单元与单元脚本写回端口对象。
    /// </summary>
    public override void SyncPortScript()
        {
        // The unit is written even when a script is set, so the port ends up holding both.
        port.SmuDscr = SmuUnit;
        port.SmuDscrScript = unitScript;
        }

    /// <summary>
    /// 将此实例的状态信息编码为包中规格化的序列。
    /// </summary>
    /// <param name="package">规格化的包</param>
    public override void Pack(IParameterPack package, int index)
        {
        // The record uses the port's script when it has one and otherwise the port unit's text, so
        // it reflects the port rather than this assignment's own fields.
        Throw.ForNull(package);
        package.AddParameter(
            "Channel.Unit",
            index,
            port.SmuDscrScript == null ?
                port.SmuDscr.ToString() :
                port.SmuDscrScript
            );
        base.Pack(package, index);
        }

    /// <summary>
    /// 将规格化的序列包解码为此实例的状态信息。
    /// </summary>
    /// <param name="package">规格化的包</param>
    /// <param name="translators">解析上下文</param>
    public override IvtSamplingChannelAssignment Unpack(IParameterPack package, int index, IParameterTranslatorSet translators)
        {
        Throw.ForNull(package);
        Parameter p = package.Parameters["Channel.Unit", index];
        // A missing record leaves the unit, script and port unchanged, but the base parameters are
        // still read.
        if (p != null)
            {
            string entry = null;
            p.GetValue(ref entry);
            try
                {
                // A successful translation replaces the unit and clears the script. An
                // ArgumentException keeps the previous unit and stores the raw text as the script.
                unit = translators.Unit.Translate(entry) as SmuDescriptor;
                unitScript = null;
                }
            catch (ArgumentException)
                {
                unitScript = entry;
                }
        
            // The port's unit is updated in both cases; the script is not written to the port
            // here.
            port.SmuDscr = SmuUnit;
            }

        base.Unpack(package, index, translators);

        return this;
        }

    /// <summary>
    /// 非虚设置单元查询委托往往很有用。
    /// </summary>
    /// <param name="unitQuery"></param>
    public void SetSmuQuery(SmuQuery unitQuery)
        {
        Throw.ForNull(unitQuery);
        // Replaces the default query for this instance only; a clone goes back to Fallback.
        this.querySmus = unitQuery;
        }

    //
    //	受保护的覆盖方法
    //
    /// <summary>
    /// 检查给定的单元是否在可用的SMU单元集内。
    /// </summary>
    /// <param name="value">单元</param>
    /// <returns>标明范围内的单元</returns>
    /// <exception cref="ArgumentException">给出的单元不在可用单元集内。</exception>
    protected override ResourceDescriptor Verify(IResourceDescriptor value)
    {
        Throw.ForNull(value);

        // The candidate set comes from the port's unit, not from the assignment's current unit.
        // With Fallback, only that one unit passes.
        SmuDescriptorSet units = querySmus(port.SmuDscr);
        int index = units.IndexOf(value);
        if (index < 0)
            throw new ArgumentException ();

        // Returns the element held in the set, not the argument.
        return units[index];
    }

    /// <summary>
    /// 设置单元脚本成员，先尝试评估脚本为单元。
    /// </summary>
    /// <param name="value"></param>
    protected override void SetUnitScript(string value)
        {
        try
            {
            // Text that parses goes through SetUnit. Otherwise the text becomes the script and the
            // unit is left untouched.
            SetUnit(SmuDescriptor.Parse(value));
            }
        catch(ArgumentException)
            {
            unitScript = value;
            }
        }

    /// <summary>
    /// 用unit自己的IvSig标签重写此信号名。
    /// </summary>
    protected override void OverwriteUnitIvName()
        {
        // Only non-empty overrides are written, and they are set on the unit descriptor object
        // itself.
        if (iName.Length > 0)
            {
            SmuUnit.IName = iName;
            }

        if (vName.Length > 0)
            {
            SmuUnit.VName = vName;
            }
        }


    /// <summary>
    /// 尝试解析为实在单元，否则作为单元脚本。
    /// </summary>
    /// <param name="value">候选值。
    /// </param>
    protected override void ParseAsUnit(string value)
        {
        try
            {
            // Unlike SetUnitScript, this assigns the field directly and clears the script when
            // parsing succeeds.
            unit = SmuDescriptor.Parse(value);
            unitScript = null;
            }
        catch (ArgumentException)
            {
            unitScript = value;
            }
        }


    protected override IDescriptor ConvertModeStringToDescriptor(string mode)
        {
        // Returns null for any mode name outside the three known modes.
        return OpMode.FindInSet(mode);
        }

    /*
     * 假定脚本已经在正确的上下文中维持了常数。
     */
    protected override ResourceDescriptor EvaluateUnitScript(IScriptContext  context)
        {
        try
            {
            // A result that is not an SMU descriptor, or a NonDescriptorScriptException from
            // evaluation, becomes a NonSmuDescriptorScriptException naming the script. Other
            // exceptions pass through.
            SmuDescriptor sdscr = context.EvaluateAsDescriptor(unitScript) as SmuDescriptor;
            if (sdscr == null)
                {
                throw new NonSmuDescriptorScriptException(unitScript);
                }

            return sdscr;
            }
        catch (Agilent.B1500.Test.Methods.ServiceInterface.NonDescriptorScriptException)
            {
            throw new NonSmuDescriptorScriptException(unitScript);
            }
        }

    //
    //	私有的成员方法
    //
    /// <summary>
    /// 尝试接入输入信号作为原创数据集的有效名称。
    /// </summary>
    /// <param name="value">候选值。
    /// </param>
    private void SetIName(string value)
        {
        // Blank or whitespace-only input resets to the unit's own name. Otherwise the trimmed text
        // must pass the user label check, which throws before the field changes.
        if (value == null || (value = value.Trim()).Length == 0)
            {
            iName = SmuUnit.IName;
            }
        else    // 检查对象的Spa ID和 _+{a-z,A-Z,0-9} 对于输出的范围
            {
            IdentifiableScriptObject.AssertLabelAsUserDefinedObject(value);

            iName = value;
            }
        }

    /// <summary>
    /// 尝试接入无约束的输入信号作为辅助数据集的有效名称.
    /// </summary>
    /// <param name="value">候选值。
    /// </param>
    private void SetVName(string value)
        {
        // Same rules as SetIName, applied to the voltage name.
        if (value == null || (value = value.Trim()).Length == 0)
            {
            vName = SmuUnit.VName;
            }
        else    // 检查对象的Spa ID和 _+{a-z,A-Z,0-9} 对于输出的范围
            {
            IdentifiableScriptObject.AssertLabelAsUserDefinedObject(value);

            vName = value;
            }
        }

    /// <summary>
    /// GNDU通道只允许通用模式。
    /// </summary>
    private void VerifyForGndu()
        {
        if (unit.Qualifier is GnduQualifier && !mode.Equals(OpMode.Common))
            {
            throw new SmuGnduNotCommonModeException();
            }
        }

    /// <summary>
    /// VSU通道只允许通用模式或V模式。
    /// </summary>
    private void VerifyForVsu()
        {
        if (unit.Qualifier is VsuQualifier && !mode.Equals(OpMode.Common) && !mode.Equals(OpMode.V))
            {
            throw new VsuNotVOrCommonModeException(unit.ToString());
            }
        }

    /// <summary>
    /// VMU通道只允许I模式。
    /// </summary>
    private void VerifyForVmu()
        {
        if (unit.Qualifier is VmuQualifier && !mode.Equals(OpMode.I))
            {
            throw new VmuNotConstantIModeException(unit.ToString());
            }
        }


    /// <summary>
    /// 默认查询：仅返回给定单元本身。
    /// </summary>
    /// <param name="unit"></param>
    /// <returns></returns>
    static SmuDescriptorSet Fallback(SmuDescriptor unit)
        {
        // The default query returns a set holding just the given unit, so Units and Verify accept
        // only that unit.
        return new SmuDescriptorSet(new SmuDescriptor[1] { unit });
        }
	}
}
