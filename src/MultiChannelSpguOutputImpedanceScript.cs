/*
 * Defines an SPGU output impedance setup collection that acts as a script. The parameterless
 * constructor uses a null setup context. Evaluate and Pack skip items that are not
 * SpguOutputImpedanceScript. Unpack, by contrast, throws on such an item while mapping the
 * "Measurement.Spgu.OutputImpedance.Impedance" parameters onto items in order.
 */
using System;

using Agilent.B1500.Nls;
using Agilent.B1500.Library;
using Agilent.B1500.Scripting;
using Agilent.B1500.Transport;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;


namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    /// <summary>
    /// SPGU出力インピーダンススクリプト コレクション実装クラス。
    /// </summary>
    public class MultiChannelSpguOutputImpedanceScript : MultiChannelSpguOutputImpedanceSetup, IMultiChannelSpguOutputImpedanceScript
    {
        /// <summary>
        /// <see cref="MultiChannelSpguOutputImpedanceScript"/> のインスタンスを初期化します。
        /// </summary>
        public MultiChannelSpguOutputImpedanceScript() : this(new NullSetupContext())
        {
        }

        /// <summary>
        /// <see cref="MultiChannelSpguOutputImpedanceScript"/> のインスタンスを初期化します。
        /// </summary>
        /// <param name="context">セットアップ コンテキスト。</param>
        public MultiChannelSpguOutputImpedanceScript(ISetupContext context) : base(context, new SpguOutputImpedanceScriptSequence())
        {
        }

        /// <summary>
        /// <see cref="MultiChannelSpguOutputImpedanceScript"/> のインスタンスを初期化します。
        /// </summary>
        /// <param name="x">インスタンス ソース。</param>
        protected MultiChannelSpguOutputImpedanceScript(MultiChannelSpguOutputImpedanceScript x) : base(x)
        {
        }

        /// <inheritdoc />
        ISpguOutputImpedanceScriptSequence IMultiChannelSpguOutputImpedanceScript.Sequence
        {
            get {
                // The base sequence is cast to ISpguOutputImpedanceScriptSequence, relying on the
                // sequence passed in the constructor.
                return (ISpguOutputImpedanceScriptSequence)base.Sequence;
            }
        }

        /// <inheritdoc/>
        public override object Clone()
        {
            return new MultiChannelSpguOutputImpedanceScript(this);
        }

        /// <inheritdoc/>
        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);

            // 各スクリプト項目を解釈する。
            for (int i = 0; i < this.Sequence.Count; ++i)
            {
                // Only SpguOutputImpedanceScript items are evaluated, and any other item is
                // skipped.
                if (!(this.Sequence[i] is SpguOutputImpedanceScript))
                {
                    continue;
                }

                ((SpguOutputImpedanceScript)this.Sequence[i]).Evaluate(context);
            }

            // ここまでで上から順に全ての解釈が終えられ、必要なコンテキストは設定されている。
        }

        /// <inheritdoc/>
        public void Pack(IParameterPack package)
        {
            for (int i = 0; i < this.Sequence.Count; ++i)
            {
                if (this.Sequence[i] is SpguOutputImpedanceScript)
                {
                    SpguOutputImpedanceScript packable = (SpguOutputImpedanceScript)this.Sequence[i];
                    // Each item is written with its position in the sequence as its index.
                    packable.Pack(package, i);
                }
            }
        }

        /// <inheritdoc/>
        public void Unpack(IParameterPack package)
        {
            int[] indices = package.Parameters.IndicesOf("Measurement.Spgu.OutputImpedance.Impedance");
            // The i-th impedance parameter goes to the i-th item, up to the smaller count. With 4
            // parameters and 2 items, only the first 2 parameters are read.
            for (int i = 0, end = Math.Min(indices.Length, this.Sequence.Count); i < end; ++i)
            {
                if (!(this.Sequence[i] is SpguOutputImpedanceScript))
                {
                    // Unlike Evaluate and Pack, an item of another type inside the mapped range
                    // stops the whole restore with InvalidOperationException.
                    throw new InvalidOperationException();
                }
                SpguOutputImpedanceScript packable = (SpguOutputImpedanceScript)this.Sequence[i];
                Parameter p = package.Parameters[indices[i]];
                packable.Unpack(package, p.Index);
            }

            // ここまでで上から順に全ての復元が終えられ、セットアップ コンテキストは正しく評価出来るように設定されている。
        }
    }
}
