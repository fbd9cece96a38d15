/*
 * Defines a monitor setup sequence whose entries are produced by the channel unit monitor script
 * provider set. Through its interface, items are read back as monitor scripts.
 */
using System.Xml.Serialization;

using Agilent.B1500.Nls;
using Agilent.B1500.Scripting;
using Agilent.B1500.Transport;
using Agilent.B1500.ObjectModels;

using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    /// <summary>
    /// モニタスクリプトシーケンスを表します。
    /// </summary>
	public class MonitorScriptSequence : MonitorSetupSequence, IMonitorScriptSequence
    {
        /// <summary>
        /// <see cref="MonitorScriptSequence"/> のインスタンスを初期化します。
        /// </summary>
		public MonitorScriptSequence() : base(new ChannelUnitMonitorScriptProviderSet())
		{
		}
 
        /// <summary>
        /// <see cref="MonitorScriptSequence"/> のインスタンスを初期化します。
        /// </summary>
        /// <param name="setups">モニタ セットアップ定義エントリの配列。配列要素数だけのエントリで初期化する。</param>
        public MonitorScriptSequence(ChannelUnitMonitorSetup[] setups) : base(setups, new ChannelUnitMonitorScriptProviderSet())
        {
        }

        /// <summary>
        /// <see cref="MonitorScriptSequence"/> のインスタンスを初期化します。
        /// </summary>
        /// <param name="x">インスタンス ソース。</param>
        protected MonitorScriptSequence(MonitorScriptSequence x) : base(x)
        {
        }

        /// <inheritdoc/>
        public override object Clone()
        {
            return new MonitorScriptSequence(this);
        }

        IChannelUnitMonitorScript IMonitorScriptSequence.this[int index]
        {
            get
            {
                // The base indexer's item is cast to IChannelUnitMonitorScript, so this relies on
                // the provider set supplying only items of that type.
                return (IChannelUnitMonitorScript)this[index];
            }
        }
    }
}
