/*
 * Defines the setup profile for I/V-t sampling tests. Each new instance gets its own test profile,
 * and copies are made through the protected copy constructor.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

using Agilent.B1500.Nls;
using Agilent.B1500.Library;
using Agilent.B1500.Library.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    ///<summary>
    /// IvtSamplingTestセットアッププロファイルを示します。
    /// </summary>
    [Guid("7F450F41-128B-403f-9262-BABE47691CD3")]
    [FunctionModule(typeof(CodeModule), typeof(DataModule), typeof(PrivateProfile), ModificationControl = false)]
    [XmlRoot("IvtSamplingTestSetupProfile", Namespace = "Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix")]
	public class IvtSamplingTestSetupProfile : PrimitiveTestSetupProfile
	{
        /// <summary>
        /// <see cref="IvtSamplingTestSetupProfile"/>の新しいインスタンスを初期化します。
        /// </summary>
        public IvtSamplingTestSetupProfile()
            : base(new IvtSamplingTestProfile())
		{

		}

        /// <summary>
        /// <see cref="IvtSamplingTestSetupProfile"/>の新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="x">インスタンス</param>
        protected IvtSamplingTestSetupProfile(IvtSamplingTestSetupProfile x)
            : base(x)
        {
        }

        /// <inheritdoc />
        public override object Clone()
		{
            // Cloning delegates the copying to the base class through the copy constructor.
            return new IvtSamplingTestSetupProfile(this);
		}

	}
}
