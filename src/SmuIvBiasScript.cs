/*
 * Makes the base SMU bias setup's current and voltage bias parts script-aware and adds script
 * evaluation and parameter packing. Both parts are created in the constructors and handed to the
 * base. The base's Bias property selects the active part, and Evaluate, Pack and Unpack act only
 * on that part. SmuIvBiasScriptProvider makes the base setup factory build this type.
 */
using System;

using Agilent.B1500.Transport;
using Agile = Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;

using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
	/// <summary>
	/// Provides SMU bias (source-monitor unit) script for the Agilent B1500.
	/// </summary>
	public class SmuIvBiasScript
		: Agile.SmuIvBiasSetup, ISmuIvBiasScript, IScript, IPackableItem
	{
		/// <summary>
		/// Builds an instance that needs no instrument, using a null setup context and a virtual
		/// SMU descriptor.
		/// </summary>
		public SmuIvBiasScript ()
			: base (new Agile.NullSetupContext (), Agile.ServiceInterface.SmuDescriptor.CreateVirtual (), new SmuIBiasScript (), new SmuVBiasScript ())
		{
		}

		public SmuIvBiasScript (Agile.ISetupContext context, Agile.ServiceInterface.SmuDescriptor smuDscr)
			: base (context, smuDscr, new SmuIBiasScript (), new SmuVBiasScript ())
		{
		}

		#region Internals

		protected SmuIvBiasScript (SmuIvBiasScript x) // copy-ctor
			: base (x)
		{
		}

		#endregion

		ISmuIBiasScript ISmuIvBiasScript.IBias
		{
			get { return (ISmuIBiasScript)IBias; }
		}

		/// <summary>
		/// Hides the base property with the concrete type. The cast holds because the constructors
		/// pass a SmuIBiasScript to the base.
		/// </summary>
		public new SmuIBiasScript IBias
		{
			get { return (SmuIBiasScript)base.IBias; }
		}

		ISmuVBiasScript ISmuIvBiasScript.VBias
		{
			get { return (ISmuVBiasScript)base.VBias; }
		}

		public new SmuVBiasScript VBias
		{
			get { return (SmuVBiasScript)base.VBias; }
		}

		#region ICloneable implementation, defined implicitly

		public override object Clone ()
		{
			return new SmuIvBiasScript (this);
		}

		#endregion

		#region IScript implementation, defined implicitly

		public void Evaluate (IScriptContext context)
		{
			Throw.ForNull (context);
			// -- evaluate bias scripts
			EvaluateBiasScripts (context);
		}

		#endregion

		#region IPackableItem implementation, defined implicitly

		public void Pack (IParameterPack package, int index)
		{
			Throw.ForNull (package);

			// Only the active part is packed, found by comparing Bias with each part. If Bias
			// matches neither part, nothing is written to the package.
			if (this.Bias == this.IBias) {
				this.IBias.Pack (package, index);
			} else if (this.Bias == this.VBias) {
				this.VBias.Pack (package, index);
			}
		}

		public void Unpack (IParameterPack package, int index)
		{
			Throw.ForNull (package);

			// Unpacking uses the same choice, so the values read apply only to the part that is
			// active before the call.
			if (this.Bias == this.IBias) {
				this.IBias.Unpack (package, index);
			} else if (this.Bias == this.VBias) {
				this.VBias.Unpack (package, index);
			}
		}

		#endregion

		#region Helpers

		private void EvaluateBiasScripts (IScriptContext context)
		{
			// A part that does not implement IScript is skipped, and evaluation then does nothing.
			IScript script = this.Bias as IScript;
			if (script != null) {
				script.Evaluate (context);
			}
		}

		#endregion
	}

	public class SmuIvBiasScriptProvider
		: Agile.SmuIvBiasSetupProvider
	{
		/// <summary>
		/// Overrides the base factory, so every bias setup it creates is a SmuIvBiasScript bound to
		/// the given context and descriptor.
		/// </summary>
		protected override Agile.ChannelUnitBiasSetup Create (Agile.ISetupContext context, Agile.ServiceInterface.SmuDescriptor smuDscr)
		{
			return new SmuIvBiasScript (context, smuDscr);
		}
	}
}
