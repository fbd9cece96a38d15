/*
 * Holds the per-unit monitor settings of an I/V sweep as an ordered sequence and moves them to and
 * from a parameter package. Pack writes one unit parameter per monitor script, indexed by its
 * position in the sequence, followed by that script's own parameters. Unpack reads those unit
 * parameters back and resolves each to a descriptor. It then reorders the sequence so every
 * resolved unit sits at its packed position before that entry reads its own parameters.
 */
using System;
using Agilent.B1500.Transport;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
	public class IvSweepMonitorScript: IvSweepMonitorSetup, IIvSweepMonitorScript
	{
		/// <summary>
		/// Starts with a null setup context and an empty monitor sequence.
		/// </summary>
		public IvSweepMonitorScript()
			: base(new Instrumentation.Models.ValraNix.Primitives.NullSetupContext(), new MonitorScriptSequence())
		{ }
		protected IvSweepMonitorScript(IvSweepMonitorScript x)
			: base(x)
		{ }


		IMonitorScriptSequence IMultiChannelSmuMonitorScript.Sequence
		{
			get { return (IMonitorScriptSequence)base.Sequence; }
		}


		//--------
		public override object Clone()
		{
			return new IvSweepMonitorScript(this);
		}


		public void Evaluate(IScriptContext context)
		{
			Throw.ForNull((object)context);

			// Entries that are not scripts are skipped.
			for (int i = 0;  i < base.Sequence.Count;  ++i)
			{
				IScript work = base.Sequence[i] as IScript;
				if (work != null)
					work.Evaluate(context);
			}
		}


		public void Pack(IParameterPack package)
		{
			for (int i = 0;  i < base.Sequence.Count;  ++i)
			{
				// The index is the sequence position, so non-monitor entries leave gaps in the
				// packed indices.
				SmuIvMonitorScript work = base.Sequence[i] as SmuIvMonitorScript;
				if (work != null)
				{
					package.AddParameter("Measurement.Monitor.Unit", i, work.SmuDscr.ToString());
					work.Pack(package, i);
				}
			}
		}


		[Obsolete("Use Unpack(:IPackage, :IParameterTranslatorSet) instead")]
		public void Unpack(IParameterPack package)
		{
			// Falls back on an empty translation set and the default translators.
			this.Unpack(package, new Agilent.B1500.Transport.TranslationSet(), new Instrumentation.Models.ValraNix.Primitives.DefaultParameterTranslatorSet());
		}


		public void Unpack(IParameterPack package, TranslationSet translations, IParameterTranslatorSet translators)
		{
			int[] row = package.Parameters.IndicesOf("Measurement.Monitor.Unit");
			// At most as many unit parameters as there are sequence entries are processed, and
			// parameters indexed past the sequence end are ignored.
			for (int i = 0, n = Math.Min(row.Length, base.Sequence.Count);  i < n;  ++i)
			{
				Parameter work = package.Parameters[row[i]];
				if (work.Index < base.Sequence.Count)
				{
					string value = null;
					work.GetValue(ref value);
					SmuDescriptor unit = null;
					// The packed text first passes through the translation registered for the unit
					// key, so a saved unit name can resolve to a different unit.
					string item = translations["Measurement.Monitor.Unit"].Translate(value);
					try
					{
						unit = Instrumentation.Models.ValraNix.Primitives.ServiceInterface.SmuDescriptor.Parse(item);
					}
					catch (ArgumentException)
					{
						// Text that does not parse as a descriptor becomes a virtual descriptor,
						// so it can still be matched against the sequence.
						unit = Instrumentation.Models.ValraNix.Primitives.ServiceInterface.SmuDescriptor.CreateVirtual(item);
					}
					// Units not found in the sequence are ignored; found ones are moved to the
					// packed index so the saved order is rebuilt.
					int point = base.Sequence.IndexOf(unit);
					if (point >= 0)
					{
						((SetupSequence)base.Sequence).Move(point, work.Index);
						SmuIvMonitorScript item1 = base.Sequence[work.Index] as SmuIvMonitorScript;
						item1.Unpack(package, work.Index, translators);
					}
				}
			}
		}
	}
}
