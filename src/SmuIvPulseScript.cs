/*
 * Makes the base SMU pulse setup's current and voltage pulse parts script-aware and acts only on
 * the part that the base's Pulse property selects. Unlike the bias and monitor classes, it packs
 * without an index. Evaluate, Pack and Unpack each return at once while the pulse is disabled.
 */
using System;

using Agilent.B1500.Transport;
using Agile = Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;

using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
	/// <summary>
	/// Provides SMU pulse script (source-monitor unit) for the Agilent B1500.
	/// </summary>
	public class SmuIvPulseScript
		: Agile.SmuIvPulseSetup, ISmuIvPulseScript, IScript, IPackable
	{
		/// <summary>
		/// Builds an instance that needs no instrument, using a null setup context and a virtual
		/// SMU descriptor.
		/// </summary>
		public SmuIvPulseScript ()
			: base (new Agile.NullSetupContext (), Agile.ServiceInterface.SmuDescriptor.CreateVirtual (), new SmuIPulseScript (), new SmuVPulseScript ())
		{
		}

		public SmuIvPulseScript (Agile.ISetupContext context, Agile.ServiceInterface.SmuDescriptor smuDscr)
			: base (context, smuDscr, new SmuIPulseScript (), new SmuVPulseScript ())
		{
		}

		#region Internals

		protected SmuIvPulseScript (SmuIvPulseScript x) // copy-ctor
			: base (x)
		{
		}

		#endregion

		ISmuIPulseScript ISmuIvPulseScript.IPulse
		{
			get { return (ISmuIPulseScript)IPulse; }
		}

		/// <summary>
		/// The casts hold because the constructors pass a SmuIPulseScript and a SmuVPulseScript to
		/// the base.
		/// </summary>
		public new SmuIPulseScript IPulse
		{
			get { return (SmuIPulseScript)base.IPulse; }
		}

		ISmuVPulseScript ISmuIvPulseScript.VPulse
		{
			get { return (ISmuVPulseScript)base.VPulse; }
		}

		public new SmuVPulseScript VPulse
		{
			get { return (SmuVPulseScript)base.VPulse; }
		}

		#region ICloneable implementation, defined implicitly

		public override object Clone ()
		{
			return new SmuIvPulseScript (this);
		}

		#endregion

		#region IScript implementation, defined implicitly

		public void Evaluate (IScriptContext context)
		{
			Throw.ForNull (context);

			// A disabled pulse is not evaluated, so its scripts stay unresolved.
			if (!this.Pulse.Enabled) {
				return;
			}

			// -- evaluate pulse script
			EvaluatePulseScript (context);
		}

		#endregion

		#region IPackable implementation, defined implicitly

		public void Pack (IParameterPack package)
		{
			Throw.ForNull (package);

			// A disabled pulse adds nothing to the package.
			if (!this.Pulse.Enabled) {
				return;
			}

			// The active part is found by comparing Pulse with each part. If Pulse matches neither
			// part, nothing is packed.
			if (this.Pulse == this.IPulse) {
				this.IPulse.Pack (package);
			} else if (this.Pulse == this.VPulse) {
				this.VPulse.Pack (package);
			}
		}

		public void Unpack (IParameterPack package)
		{
			Throw.ForNull (package);

			// The check uses the state before reading. If the pulse is not already enabled, any
			// pulse values in the package are ignored and the current settings stay.
			if (!this.Pulse.Enabled) {
				return;
			}

			if (this.Pulse == this.IPulse) {
				this.IPulse.Unpack (package);
			} else if (this.Pulse == this.VPulse) {
				this.VPulse.Unpack (package);
			}
		}

		#endregion

		#region Helpers

		private void EvaluatePulseScript (IScriptContext context)
		{
			// A pulse part that does not implement IScript is skipped.
			IScript script = this.Pulse as IScript;
			if (script != null) {
				script.Evaluate (context);
			}
		}

		#endregion
	}
}
