using System;

using Agilent.B1500.Scripting;
using Agilent.B1500.Library;


namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
	/// <summary>
	/// Represents a set of test parameters for I/V-t Sampling test using SMU. (4155B, 4156B, 4155C, 4156C)
	/// </summary>
	[System.Xml.Serialization.XmlRoot( Namespace = "Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix", ElementName = "IvtSamplingTestProfile" )]
    [System.Runtime.InteropServices.Guid( "C70C8115-69D1-4535-89F7-337BAA091450" )]
	[FunctionModule( typeof( CodeModule ), typeof( DataModule ), typeof( Library.ServiceInterface.PrivateProfile ),ModificationControl=false  )]
	public class IvtSamplingTestProfile : PrimitiveTestProfile
	{
		/////////////////////////////////////////////////////////////////
		#region Field
		/// <summary>
		/// the name of the IVt sampling seies measurement
		/// </summary>
		public const String Name= "I/V-t Sampling";
		#endregion
		/////////////////////////////////////////////////////////////////
		#region Constructor
		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		public IvtSamplingTestProfile() : base()
		{
		}
		#endregion
		/////////////////////////////////////////////////////////////////
		#region Methods
		/// <summary>
		/// Gets the name of this test.
		/// </summary>
		protected override string GetName()
		{
			// Shared constant so other code can match this profile by name.
			return IvtSamplingTestProfile.Name;
		}

		/// <summary>
		/// Gets the description of this test.
		/// </summary>
		protected override string GetDescription()
		{
			// The list of supported analyzer models appears in the user-visible description.
			return "I/V-t Sampling Measurement using SMU(s) ( 4155B, 4156B, 4155C, 4156C )";
		}

		/// <summary>
		/// Gets the icon of this test.
		/// </summary>
		protected override System.Drawing.Image GetIcon()
		{
			return CreateIcon();
		}

		private static System.Drawing.Image CreateIcon()
		{
			// Loads the bitmap embedded as a resource next to this type; the resource name must
			// stay in step with the file name in the assembly.
			return new System.Drawing.Bitmap( typeof( IvtSamplingTestProfile ), "IvtSamplingTestProfile.bmp" );
		}
		#endregion
	}
}
