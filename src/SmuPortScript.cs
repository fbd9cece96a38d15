using System;

using Agilent.B1500.DataModels;
using Agilent.B1500.Transport;
using Agile = Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agileint = Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;
using Spa = Agilent.B1500.Instrumentation.Models.Spa.Primitives;

using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Test.Methods.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
	/// <summary>
	/// Provides SMU port script (source-monitor unit) for the Agilent B1500.
	/// </summary>
	public class SmuPortScript
		: Agile.SmuPortSetup, ISmuPortScript, IScript, IInteroperableTranslatablePackableItem, ITranslatablePackableItem, IPackableItem
	{
		#region Fields

		/// <summary>
		/// Holds the unresolved unit expression; null means SmuDscr alone is the value.
		/// </summary>
		private string smuDscrScript;

		#endregion

		public SmuPortScript ()
			: this (new Agile.NullSetupContext (), Agile.ServiceInterface.SmuDescriptor.CreateVirtual ())
		{
		}

		public SmuPortScript (Agile.ISetupContext context, Agile.ServiceInterface.SmuDescriptor smuDscr)
			: base (context, smuDscr)
		{
			// -- init script internals
			this.smuDscrScript = null;
		}

		#region Internals

		protected SmuPortScript (SmuPortScript x) // copy-ctor
			: base (x)
		{
			// The copy shares the pending expression, so it resolves the same way when evaluated.
			this.smuDscrScript = x.smuDscrScript;
		}

		#endregion

		/// <summary>
		/// Specifies the B1500 SMU to be used together with this port.
		/// </summary>
		/// <remarks>
		/// Removes previously specified SMU descriptor script when updating.
		/// </remarks>
		public override Agile.ServiceInterface.SmuDescriptor SmuDscr
		{
			get { return base.SmuDscr; }
			set {
				// Assigning a concrete descriptor drops any pending expression, so the two never
				// both hold a value.
				base.SmuDscr = value;
				// -- init script internals
				this.smuDscrScript = null;
			}
		}

		/// <summary>
		/// Gets or sets the B1500 SMU associated with this port using an expression.
		/// </summary>
		/// <remarks>
		/// If an expression cannot be resolved to a <see cref="Agile.ServiceInterface.SmuDescriptor"/>,
		/// the value is preserved as a script.<para />
		/// Removes previously specified SMU descriptor when updating.
		/// </remarks>
		public string SmuDscrScript
		{
			get {
				return this.smuDscrScript;
			}
			set {
				// Null or blank input clears the script but leaves the current descriptor
				// unchanged.
				if (value == null || (value = value.Trim ()).Length == 0) {
					this.smuDscrScript = null;
					return;
				}
				// -- expressions which resolve to a descriptor (of any type)
				//    can be directly assigned
				try {
					// Text that parses as a descriptor goes through the SmuDscr setter, which also
					// clears the script.
					this.SmuDscr = Agile.ServiceInterface.SmuDescriptor.Parse (value);
				} catch (ArgumentException) { // not parsable descriptor
					// Text that does not parse is kept trimmed and resolved later in Evaluate.
					this.smuDscrScript = value;
				}
			}
		}

		/// <summary>
		/// This port has no output voltage comparison; reads give null and writes are ignored.
		/// </summary>
		public string OutputVoltageComparisonScript
		{
			get { return null; }
			set { /* NULL */ }
		}

		#region ICloneable implementation, defined implicitly

		public override object Clone ()
		{
			return new SmuPortScript (this);
		}

		#endregion

		#region IScript implementation, defined implicitly

		public void Evaluate (IScriptContext context)
		{
			Throw.ForNull (context);

			// -- evaluate SMU descriptor script
			EvaluateSmuDscrScript (context);
		}

		#endregion

		#region IPackableItem implementation, defined implicitly

		public void Pack (IParameterPack package, int index)
		{
			Throw.ForNull (package);

			package.AddParameter ("Measurement.Port.Unit", index, (this.SmuDscrScript == null) ? this.SmuDscr.ToString () : this.SmuDscrScript);
			package.AddParameter ("Measurement.Port.SeriesResistor", index, this.SeriesResistor.ToString ());
			package.AddParameter ("Measurement.Port.Filter", index, this.Filter.ToString ());
		}

		[System.Obsolete ("Use Unpack(:IPackage, :int, :TranslationSet, :IParameterTranslatorSet) instead")]
		public void Unpack (IParameterPack package, int index)
		{
			this.Unpack (package, index, new TranslationSet (), new Agile.DefaultParameterTranslatorSet ());
		}

		[System.Obsolete ("Use Unpack(:IPackage, :int, :TranslationSet, :IParameterTranslatorSet) instead")]
		public void Unpack (IParameterPack package, int index, TranslationSet translations)
		{
			this.Unpack (package, index, translations, new Agile.DefaultParameterTranslatorSet ());
		}

		public void Unpack (IParameterPack package, int index, TranslationSet translations, Spa.IParameterTranslatorSet translators)
		{
			Throw.ForNull (package);

			Parameter param = null;
			string paramValue = null;
			IDescriptor paramDscr;

			if ((param = package.Parameters["Measurement.Port.Unit", index]) != null) {
				paramValue = null;
				param.GetValue (ref paramValue);
				// -- parse only expression to a descriptor
				try {
					// The value is put through the unit translator, then the package-level
					// translation, before it is parsed.
					this.SmuDscr = Agile.ServiceInterface.SmuDescriptor.Parse (translations["Measurement.Port.Unit"].Translate (translators.Unit.Translate (paramValue).ToString()));
				} catch (ArgumentException) { // not parsable descriptor
					// On a parse failure the value is stored as a script after the package-level
					// translation only (an import's placeholder stays), trimmed or cleared if blank.
					this.SmuDscrScript = translations["Measurement.Port.Unit"].Translate (paramValue);
				}
			}

			if ((param = package.Parameters["Measurement.Port.SeriesResistor", index]) != null) {
				paramValue = null;
				param.GetValue (ref paramValue);
				// Values not found in the resistor set are ignored, so the current series resistor
				// stays.
				if ((paramDscr = Spa.Resistor.FindInSet (paramValue)) != null) {
					this.SeriesResistor = paramDscr;
				}
			}

			if ((param = package.Parameters["Measurement.Port.Filter", index]) != null) {
				paramValue = null;
				param.GetValue (ref paramValue);
				// Values not found in the switch set are ignored, so the current filter stays.
				if ((paramDscr = Agileint.Switch.FindInSet (paramValue)) != null) {
					this.Filter = paramDscr;
				}
			}
		}

		#endregion

		#region Helpers

		private void EvaluateSmuDscrScript (IScriptContext context)
		{
			if (this.smuDscrScript == null) {
				return;
			}
			Agile.ServiceInterface.SmuDescriptor memory = this.SmuDscr;
			try {
				// -- any SMU expression is mandatory
				base.SmuDscr = (Agile.ServiceInterface.SmuDescriptor)context.EvaluateAsDescriptor (this.smuDscrScript);
				// -- use current names instead of the ones having been assigned in script execution environment
				base.SmuDscr.IName = memory.IName;
				base.SmuDscr.VName = memory.VName;
			} catch (NonDescriptorScriptException) {
				// Both failure kinds come out as NonSmuDescriptorScriptException carrying the
				// expression.
				throw new NonSmuDescriptorScriptException (this.smuDscrScript);
			} catch (InvalidCastException) { // not a SMU descriptor
				throw new NonSmuDescriptorScriptException (this.smuDscrScript);
			}
		}

		#endregion
	}

	public class SmuPortScriptProvider
		: Agile.SmuPortSetupProvider
	{
		protected override Agile.ChannelUnitPortSetup Create (Agile.ISetupContext context, Agile.ServiceInterface.SmuDescriptor smuDscr)
		{
			return new SmuPortScript (context, smuDscr);
		}
	}
}
