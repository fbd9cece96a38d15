/*
 * Defines the plugin provider for I/V-t sampling setups. It creates a plugin that wraps a new
 * setup built from the global context, and it accepts only plugins whose setup already is an I/V-t
 * sampling setup.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

using Agilent.B1500.Library;

using Agilent.B1500.Library.ServiceInterface;

using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    /// <summary>
    /// テスト セットアップ プラグインプロバイダ実装クラスが実装するデータ コンポーネント。
    /// </summary>
    [XmlRoot("IvtSamplingTestSetupPluginProvider", Namespace = "Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix")]
    [FunctionModule(typeof(CodeModule), typeof(DataModule), typeof(PrivateProfile), ModificationControl = false)]
    [Guid("0F666D55-70B9-4354-90AA-AD0333FE32CF")]
    public class IvtSamplingTestSetupPluginProvider : PrimitiveTestSetupPluginProvider
    {
        /// <summary>
        /// One static profile is shared by every provider instance and returned from
        /// GetTestProfile.
        /// </summary>
        static readonly IvtSamplingTestProfile testProfile = new IvtSamplingTestProfile();

        /// <summary>
        /// テストセットアッププラグインプロバイダ実装クラスのインスタンスを初期化します。
        /// </summary>
        public IvtSamplingTestSetupPluginProvider()
        {
        }

        /// <summary>
        /// テストセットアッププラグインプロバイダ実装クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="x">他のインスタンス。</param>
        protected IvtSamplingTestSetupPluginProvider(IvtSamplingTestSetupPluginProvider x) : base(x)
        {
        }
     
        /// <inheritdoc />
        public override object Clone()
        {
            return new IvtSamplingTestSetupPluginProvider(this);
        }

        /// <inheritdoc />
        public override ITestSetupPlugin CreateTestSetupPlugin()
        {
            // Each call wraps a new setup built from the global setup context.
            return new TestSetupPlugin(new IvtSamplingTestSetup(Setup.GlobalContext));
        }

        /// <inheritdoc />
        public override bool CanCreate(ITestSetupPlugin plugin)
        {
            // Null plugins and plugins holding any other setup type both give false.
            return plugin != null && plugin.TestSetup is IvtSamplingTestSetup;
        }

        /// <inheritdoc/>
        protected override TestProfile GetTestProfile()
        {
            return testProfile;
        }
    }
}
