/*
 * Defines a bias setup collection that acts as a script, built over a bias script sequence.
 * Evaluate runs its items in sequence order. Pack writes each packable item under its position.
 * Unpack restores items from the "Measurement.Bias.Source" parameters in the order they are found.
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
    /// バイアススクリプト コレクション実装クラス。
    /// </summary>
    public class MultiChannelBiasScript : MultiChannelBiasSetup, IMultiChannelBiasScript
    {
        /// <summary>
        /// <see cref="MultiChannelBiasScript"/> のインスタンスを初期化します。
        /// </summary>
        public MultiChannelBiasScript() : base(new NullSetupContext(), new BiasScriptSequence())
        {
        }

        /// <summary>
        /// <see cref="MultiChannelBiasScript"/> のインスタンスを初期化します。
        /// </summary>
        /// <param name="x">インスタンス ソース。</param>
        protected MultiChannelBiasScript(MultiChannelBiasScript x) : base(x)
        {
        }

        /// <inheritdoc />
        IBiasScriptSequence IMultiChannelBiasScript.Sequence
        {
            get
            {
                // The base sequence is cast to IBiasScriptSequence, relying on the sequence passed
                // in the constructor.
                return (IBiasScriptSequence)base.Sequence;
            }
        }

        /// <inheritdoc/>
        public override object Clone()
        {
            return new MultiChannelBiasScript(this);
        }
        /// <inheritdoc/>
        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);

            // 各スクリプト項目を解釈する。
            for (int i = 0; i < this.Sequence.Count; ++i)
            {
                // Items that are not scripts are skipped without error.
                if (!(this.Sequence[i] is IScript))
                {
                    continue;
                }

                ((IScript)this.Sequence[i]).Evaluate(context);
            }

            // ここまでで上から順に全ての解釈が終えられ、必要なコンテキストは設定されている。
        }

        /// <inheritdoc/>
        public void Pack(IParameterPack package)
        {
            for (int i = 0; i < this.Sequence.Count; ++i)
            {
                // Each packable item is written with its position in the sequence as its index.
                IPackableItem packable = this.Sequence[i] as IPackableItem;

                if (packable != null)
                {
                    packable.Pack(package, i);
                }
            }
        }

        /// <inheritdoc/>
        public void Unpack(IParameterPack package)
        {
            int[] indices = package.Parameters.IndicesOf("Measurement.Bias.Source");
            // The i-th parameter goes to the i-th item, up to the smaller count. With 3 parameters
            // and 2 items, only 2 are restored, and items that are not packable leave their
            // parameter unused.
            for (int i = 0, end = Math.Min(indices.Length, this.Sequence.Count); i < end; ++i)
            {

                IPackableItem packable = this.Sequence[i] as IPackableItem;
                if (packable != null)
                {
                    Parameter p = package.Parameters[indices[i]];
                    packable.Unpack(package, p.Index);
                }
            }
        }

    }
}
