/*
 * Temporarily gives each channel assignment that has no unit script a generated one, lets the
 * definition reassign its channels, and records how each such entry's former unit maps to the unit
 * it now holds. The constructor does the substitution and reassignment, and Translation exposes
 * the resulting map. Dispose writes the former units back as scripts and reassigns again. If
 * reassignment fails in the constructor, the substitution is undone before the exception
 * propagates.
 */
using System;
using Agilent.B1500.Transport;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
	public class IvSweepChannelUnitBypass: IDisposable
	{
		private readonly IvSweepChannelDefinition						definition;
		/// <summary>
		/// Indexed like the definition; a slot holds the entry's former unit only where that entry
		/// had no unit script, and null otherwise.
		/// </summary>
		private readonly Instrumentation.Models.Generic.Primitives.ServiceInterface.ResourceDescriptor[]	concretes;
		private readonly Transport.Translation							translation;


		public IvSweepChannelUnitBypass(IvSweepChannelDefinition definition)
		{
			Throw.ForNull((object)definition);
			this.definition = definition;
			// Must run before AssignChannels so the captured units are the ones in place before
			// reassignment.
			this.concretes = AvoidConcretes(this.definition);
			try
			{
				this.definition.AssignChannels();
			}
			catch
			{
				Restore(this.definition, this.concretes);
				throw;
			}
			// Built after AssignChannels so each value is the unit the entry holds after
			// reassignment.
			this.translation = Map(this.concretes, this.definition);
		}


		public ITranslation Translation
		{
			get	{ return this.translation;	}
		}


		/// <summary>
		/// Writes the captured units back as unit scripts and reassigns, so those entries return to
		/// their former units; entries that already had a script keep it.
		/// </summary>
		public void Dispose()
		{
			Restore(this.definition, this.concretes);
			this.definition.AssignChannels();
		}


		#region Privates


		/// <summary>
		/// The generated script is the entry count followed by the unit's text: with three entries
		/// and a unit printing as U, the script becomes "3U".
		/// </summary>
		static private Instrumentation.Models.Generic.Primitives.ServiceInterface.ResourceDescriptor[] AvoidConcretes(IvSweepChannelDefinition definition)
		{
			Instrumentation.Models.Generic.Primitives.ServiceInterface.ResourceDescriptor[] units = new Instrumentation.Models.Generic.Primitives.ServiceInterface.ResourceDescriptor[definition.Count];
			for (int i = 0;  i < definition.Count;  ++i)
			{
				IvSweepChannelAssignment work = definition[i];
				if (work.UnitScript == null)
				{
					units[i] = work.Unit;
					work.UnitScript = units.Length.ToString() + units[i];
				}
			}
			return units;
		}


		static private void Restore(IvSweepChannelDefinition definition, Instrumentation.Models.Generic.Primitives.ServiceInterface.ResourceDescriptor[] units)
		{
			// Both bounds are checked, so a definition whose count changed since capture does not
			// overrun either side; null slots are skipped.
			for (int i = 0;  i < definition.Count && i < units.Length;  ++i)
			{
				if (units[i] != null)
					definition[i].UnitScript = units[i].ToString();
			}
		}


		/// <summary>
		/// Keys are former unit text and values are current unit text; when two entries had the
		/// same former unit, only the first entry's mapping is kept.
		/// </summary>
		static private Transport.Translation Map(Instrumentation.Models.Generic.Primitives.ServiceInterface.ResourceDescriptor[] units, IvSweepChannelDefinition definition)
		{
			Transport.Translation channels = new Agilent.B1500.Transport.Translation();
			for (int i = 0;  i < definition.Count && i < units.Length;  ++i)
			{
				Instrumentation.Models.Generic.Primitives.ServiceInterface.ResourceDescriptor work = units[i];
				if (work != null && !channels.ContainsEntry(work.ToString()))
					channels.Enter(work.ToString(), definition[i].Unit.ToString());
			}
			return channels;
		}
		#endregion
	}
}
