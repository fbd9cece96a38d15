/*
 * Defines a port setup collection that acts as a script, built over a port script sequence.
 * Evaluate runs its items in order. Pack writes each packable item under its position. Unpack maps
 * the "Measurement.Port.Unit" parameters onto items in order, passing translations to items that
 * support them.
 */
using System;

using Agilent.B1500.Nls;
using Agilent.B1500.Library;
using Agilent.B1500.Scripting;
using Agilent.B1500.Transport;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;


namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    /// <summary>
    /// ポートスクリプト コレクション実装クラス。
    /// </summary>
    public class MultiChannelPortScript : MultiChannelPortSetup, IMultiChannelPortScript
    {
        /// <summary>
        /// <see cref="MultiChannelPortScript"/> のインスタンスを初期化します。
        /// </summary>
        public MultiChannelPortScript() : base(new NullSetupContext(), new PortScriptSequence())
        {
        }

        /// <summary>
        /// <see cref="MultiChannelPortScript"/> のインスタンスを初期化します。
        /// </summary>
        /// <param name="x">インスタンス ソース。</param>
        protected MultiChannelPortScript(MultiChannelPortScript x) : base(x)
        {
        }

        /// <inheritdoc />
        IPortScriptSequence IMultiChannelPortScript.Sequence
        {
            get
            {
                return this.Sequence;
            }
        }

        /// <inheritdoc />
        public new PortScriptSequence Sequence
        {
            get
            {
                // The new Sequence property gives the base sequence its concrete
                // PortScriptSequence type, and the interface property above returns it.
                return (PortScriptSequence)base.Sequence;
            }
        }

        /// <inheritdoc/>
        public override object Clone()
        {
            return new MultiChannelPortScript(this);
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
                IPackableItem packable = this.Sequence[i] as IPackableItem;

                if (packable != null)
                {
                    // Each packable item is written with its position in the sequence as its
                    // index.
                    packable.Pack(package, i);
                }
            }
        }

        /// <inheritdoc/>
        [Obsolete("Use Unpack(:IPackage, :IParameterTranslatorSet) instead")]
        public void Unpack(IParameterPack package)
        {
            // The obsolete overload delegates with an empty translation set and the default
            // translators.
            Unpack(package, new TranslationSet(), new DefaultParameterTranslatorSet());
        }

        /// <inheritdoc/>
        public void Unpack(IParameterPack package, TranslationSet translations,
                           IParameterTranslatorSet translators)
        {

            int[] indices = package.Parameters.IndicesOf("Measurement.Port.Unit");
            // The i-th port unit parameter goes to the i-th item, up to the smaller count, so
            // surplus parameters or items are ignored.
            for (int i = 0, end = Math.Min(indices.Length, this.Sequence.Count); i < end; ++i)
            {

                IPackableItem packable = this.Sequence[i] as IPackableItem;
                if (packable != null)
                {
                    Parameter p = package.Parameters[indices[i]];

                    // Interoperability対応
                    IInteroperableTranslatablePackableItem interoperable = packable as IInteroperableTranslatablePackableItem;
                    // Items that support interoperability also receive the translation sets, while
                    // plain packable items are unpacked with only the parameter index.
                    if (interoperable == null)
                    {
                        packable.Unpack(package, p.Index);
                    }
                    else 
                    {
                        interoperable.Unpack(package, p.Index, translations, translators);
                    }
                }
            }
        }
    }
}
