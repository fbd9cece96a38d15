/*
 * Makes the base SMU monitor setup's current and voltage monitor parts script-aware and routes
 * evaluation and packing to the part that the base's Monitor property selects. Pack first writes
 * the ADC type under "Measurement.Monitor.Adc" and then the active part's own parameters. Unpack
 * passes a set of parameter translators on to the active part, and an obsolete overload supplies
 * the default set. SmuIvMonitorScriptProvider makes the base factory create this type.
 */
using System;

using Agilent.B1500.Transport;
using Agile = Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Spa = Agilent.B1500.Instrumentation.Models.Spa.Primitives;

using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
	/// <summary>
	/// Provides SMU monitor (source-monitor unit) script for the Agilent B1500.
	/// </summary>
	public class SmuIvMonitorScript
		: Agile.SmuIvMonitorSetup, ISmuIvMonitorScript, IScript, IPackableItem
	{
		/// <summary>
		/// Builds an instance that needs no instrument, using a null setup context and a virtual
		/// SMU descriptor.
		/// </summary>
		public SmuIvMonitorScript ()
			: base (new Agile.NullSetupContext (), Agile.ServiceInterface.SmuDescriptor.CreateVirtual (), new SmuIMonitorScript (), new SmuVMonitorScript ())
		{
		}

		public SmuIvMonitorScript (Agile.ISetupContext context, Agile.ServiceInterface.SmuDescriptor smuDscr)
			: base (context, smuDscr, new SmuIMonitorScript (), new SmuVMonitorScript ())
		{
		}

		#region Internals

		protected SmuIvMonitorScript (SmuIvMonitorScript x) // copy-ctor
			: base (x)
		{
		}

		#endregion

		ISmuIMonitorScript ISmuIvMonitorScript.IMonitor
		{
			get { return (ISmuIMonitorScript)IMonitor; }
		}

		/// <summary>
		/// The casts in these properties hold because the constructors hand a SmuIMonitorScript and
		/// a SmuVMonitorScript to the base.
		/// </summary>
		public new SmuIMonitorScript IMonitor
		{
			get { return (SmuIMonitorScript)base.IMonitor; }
		}

		ISmuVMonitorScript ISmuIvMonitorScript.VMonitor
		{
			get { return (ISmuVMonitorScript)base.VMonitor; }
		}

		public new SmuVMonitorScript VMonitor
		{
			get { return (SmuVMonitorScript)base.VMonitor; }
		}

		#region ICloneable implementation, defined implicitly

		public override object Clone ()
		{
			return new SmuIvMonitorScript (this);
		}

		#endregion

		#region IScript implementation, defined implicitly

		public void Evaluate (IScriptContext context)
		{
			Throw.ForNull (context);
			// -- evaluate monitor scripts
			EvaluateMonitorScripts (context);
		}

		#endregion

		#region IPackableItem implementation, defined implicitly

		public void Pack (IParameterPack package, int index)
		{
			Throw.ForNull (package);

			package.AddParameter ("Measurement.Monitor.Adc", index, this.Monitor.AdcType.ToString ());
			// The ADC entry is written for every package. Only the active monitor part adds its
			// own parameters, so if Monitor matches neither part, the package holds just the ADC
			// entry for this index.
			if (this.Monitor == this.IMonitor) {
				this.IMonitor.Pack (package, index);
			} else if (this.Monitor == this.VMonitor) {
				this.VMonitor.Pack (package, index);
			}
		}

		/// <summary>
		/// Forwards to the three-argument overload with Agile.DefaultParameterTranslatorSet.
		/// </summary>
		[System.Obsolete ("Use Unpack(:IPackage, :int, :IParameterTranslatorSet) instead")]
		public void Unpack (IParameterPack package, int index)
		{
			this.Unpack (package, index, new Agile.DefaultParameterTranslatorSet ());
		}

		/// <summary>
		/// Reads no ADC entry itself. The active part, chosen before the call, decides what it
		/// reads from the package with the given translators.
		/// </summary>
		public void Unpack (IParameterPack package, int index, Spa.IParameterTranslatorSet translators)
		{
			if (this.Monitor == this.IMonitor) {
				this.IMonitor.Unpack (package, index, translators);
			} else if (this.Monitor == this.VMonitor) {
				this.VMonitor.Unpack (package, index, translators);
			}
		}

		#endregion

		#region Helpers

		private void EvaluateMonitorScripts (IScriptContext context)
		{
			// A monitor part that does not implement IScript is skipped.
			IScript script = this.Monitor as IScript;
			if (script != null) {
				script.Evaluate (context);
			}
		}

		#endregion
	}

	public class SmuIvMonitorScriptProvider
		: Agile.SmuIvMonitorSetupProvider
	{
		/// <summary>
		/// Overrides the base factory, so every monitor setup it creates is a SmuIvMonitorScript
		/// bound to the given context and descriptor.
		/// </summary>
		protected override Agile.ChannelUnitMonitorSetup Create (Agile.ISetupContext context, Agile.ServiceInterface.SmuDescriptor smuDscr)
		{
			return new SmuIvMonitorScript (context, smuDscr);
		}
	}
}
