/*
 * Temporarily gives each channel assignment that has no unit script a generated script, lets the
 * definition reassign its channels, and records how each replaced unit maps to the unit it was
 * then assigned. The constructor does the replacement and the reassignment, and puts the scripts
 * back if reassignment throws. Dispose puts the scripts back and reassigns again, so the object is
 * meant to wrap the work that needs the bypass in a using block. The saved array is indexed like
 * the definition, with null where an assignment already had a script.
 */
namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    using System;
    using Agilent.B1500.ObjectModels;
    using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
    using Agilent.B1500.Transport;

    /// <summary>
    /// [概括]
    ///		IVT 取样通道单元临时旁路器。
    /// </summary>
    /// <remarks>
    /// [目的]
    ///		多数用于从添加到脚本函数原型的通道分配的非宿主类中提取⇔应用的单元脚本。
    ///		此类相当于是一个智能 proxy 对象，临时地向 IvtSamplingChannelDefinition 中的各个通道分配项
    ///		替换它们的单元脚本。后者必要地包含运行时 TP 的通道分配。
    /// 
    ///		未来还将用于临时旁路通道分配项，以便可以进行通道的显式匹配，及其它用途。
    /// </remarks>
    public class IvtSamplingChannelUnitBypass
        :
            IDisposable
    {
    private     readonly    IvtSamplingChannelDefinition    definition;
    private     readonly    ResourceDescriptor[]            concretes;
    private     readonly    Translation                     translation;

    public IvtSamplingChannelUnitBypass(IvtSamplingChannelDefinition definition)    
        {
        Throw.ForNull(definition);
        this.definition = definition;
        // This must run before AssignChannels so that the saved units are captured before
        // reassignment changes them.
        concretes = AvoidConcretes(this.definition);

        try
            {
            // 脚本符号扩展操作验证将会在此发生
            this.definition.AssignChannels();
            }
        catch
            {
            // If reassignment throws, the scripts are put back before rethrowing so the definition
            // is not left holding generated scripts.
            Restore(this.definition, concretes);
            throw;
            }

        // Keys are the saved unit texts and values are the units that AssignChannels chose for the
        // same slots.
        translation = Map(concretes, this.definition);
        }

    public ITranslation Translation { get { return translation; } }

    public void Dispose()
        {
        Restore(definition, concretes);
        definition.AssignChannels();
        }

    /// <summary>
    /// 用指定长度的未标记 htest 代码替换各处的 unitScript 成员，因为接下来的切换可能会抛出异常。
    /// </summary>
    /// <param name="definition"></param>
    /// <returns></returns>
    private static ResourceDescriptor[] AvoidConcretes(IvtSamplingChannelDefinition definition)
        {
        ResourceDescriptor[] concretes = new ResourceDescriptor[definition.Count];
        for (int i = 0; i < definition.Count; i++)
            {
            IvtSamplingChannelAssignment assignment = definition[i];
            if (assignment.UnitScript == null)
                {
                // Only assignments without a script are saved and rewritten. The script is the
                // assignment count followed by the unit text, so three assignments and a unit
                // printing as X give "3X".
                concretes[i] = assignment.Unit;
                // 超过一个字符，所以是合法的
                assignment.UnitScript = string.Concat(concretes.Length, concretes[i]);
                }
            }
        return concretes;
        }

    /*
     * 按照 definition 中的顺序，仅恢复 unitScript 成员，按照 units 中的信息。
     */
    /// <summary>
    /// AvoidConcretes 的反操作，根据 units
    /// 数组副本，按照 definition 中的顺序复原单元脚本成员。
    /// </summary>
    /// <param name="definition"></param>
    /// <param name="units"></param>
    private static void Restore(IvtSamplingChannelDefinition definition, ResourceDescriptor[] units)
        {
        for (int i = 0; i < definition.Count && i < units.Length; i++)
            {
            // A null slot is an assignment that kept its own script, so it is left alone.
            if (units[i] != null)
                {
                definition[i].UnitScript = units[i].ToString();
                }
            }
        }


    /// <summary>
    /// 建立 units 及对应下标的单元得到的 unitScript 之间的转换关系。
    /// </summary>
    /// <param name="units"></param>
    /// <param name="definition"></param>
    /// <returns></returns>
    private static Translation Map(ResourceDescriptor[] units, IvtSamplingChannelDefinition definition)
        {
        Translation translation = new Translation();

        for (int i = 0; i < definition.Count && i < units.Length; i++)
            {
            ResourceDescriptor unit = units[i];
            // When several slots hold units with the same text, only the first slot's mapping is
            // entered.
            if (unit != null && !translation.ContainsEntry(unit.ToString()))
                {
                translation.Enter(unit.ToString(), definition[i].Unit.ToString());
                }
            }

        return translation;
        }

    }
}
