/*
 * Bundles the ten setup scripts of an I/V sweep measurement (ports, sweep source, bias, pulse,
 * monitor, timing, ADC, wait time, SPGU and selector relay) and drives them as one. The
 * constructor hands these parts to the base class, and the typed properties cast them back.
 * Evaluate, Pack and Unpack call the parts in a fixed order. CreateMinimum builds a starting setup
 * from the SMUs reported by the context's configuration: the first one sweeps voltage and up to
 * three more are biased.
 */
using System;
using Agilent.B1500.Transport;
using Agilent.B1500.Instrumentation.Models.Spa.Functions.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Intrinsics;
using Agilent.B1500.Instrumentation.Models.Spa.Functions;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Functions;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
	public class IvSweepScriptFunction: IvSweepSetupFunctionBase, IIvSweepScriptFunction
	{
		/// <summary>
		/// Rejects a null context before the default setup is built from its configuration.
		/// </summary>
		static public IvSweepScriptFunction CreateMinimum(ISetupContext context)
		{
			Throw.ForNull((object)context);
			return FabricateMinimum(context);
		}
		//--------
		public IvSweepScriptFunction()
			: this(Instrumentation.Models.ValraNix.Primitives.Setup.GlobalContext)
		{ }
		/// <summary>
		/// The typed properties below cast the base class's parts back to these concrete types, so
		/// the parts given here must be of those types.
		/// </summary>
		public IvSweepScriptFunction(ISetupContext context)
			: base(context, new MultiChannelPortScript(), new IvSweepSourceScript(), new MultiChannelBiasScript(), new SmuIvPulseScript(), new IvSweepMonitorScript(), new IvSweepTimingScript(), new AdcScript(), new WaitTimeScript(), new MultiChannelSpguScript(), new SelectorSemiconductorRelayScript())
		{ }
		protected IvSweepScriptFunction(IvSweepScriptFunction x)
			: base(x)
		{ }


		/// <summary>
		/// Each explicit interface member forwards to the public property of the same name.
		/// </summary>
		IMultiChannelPortScript IIvSweepScriptFunction.Port
		{
			get	{ return this.Port;	}
		}
		public MultiChannelPortScript Port
		{
			get	{ return (MultiChannelPortScript)base.Port;	}
		}

		IIvSweepSourceScript IIvSweepScriptFunction.Sweep
		{
			get	{ return this.Sweep;	}
		}
		public IvSweepSourceScript Sweep
		{
			get	{ return (IvSweepSourceScript)base.Sweep;	}
		}

		IMultiChannelBiasScript IIvSweepScriptFunction.Bias
		{
			get	{ return this.Bias;	}
		}
		public MultiChannelBiasScript Bias
		{
			get	{ return (MultiChannelBiasScript)base.Bias;	}
		}

		ISmuIvPulseScript IIvSweepScriptFunction.Pulse
		{
			get	{ return this.Pulse;	}
		}
		public SmuIvPulseScript Pulse
		{
			get	{ return (SmuIvPulseScript)base.Pulse;	}
		}

		IIvSweepMonitorScript IIvSweepScriptFunction.Monitor
		{
			get	{ return this.Monitor;	}
		}
		public IvSweepMonitorScript Monitor
		{
			get	{ return (IvSweepMonitorScript)base.Monitor;	}
		}

		IIvSweepTimingScript IIvSweepScriptFunction.Timing
		{
			get	{ return this.Timing;	}
		}
		public IvSweepTimingScript Timing
		{
			get { return (IvSweepTimingScript)base.Timing; }
		}

		IAdcScript IIvSweepScriptFunction.Adc
		{
			get	{ return this.Adc;	}
		}
		public AdcScript Adc
		{
			get	{ return (AdcScript)base.Adc;	}
		}

		IWaitTimeScript IIvSweepScriptFunction.Wait
		{
			get	{ return Wait;	}
		}
		public WaitTimeScript Wait
		{
			get	{ return (WaitTimeScript)base.Wait;	}
		}

		IMultiChannelSpguScript IIvSweepScriptFunction.Spgu
		{
			get	{ return this.Spgu;	}
		}
		public MultiChannelSpguScript Spgu
		{
			get { return (MultiChannelSpguScript)base.Spgu; }
		}

		ISelectorSemiconductorRelayScript IIvSweepScriptFunction.SelectorRelay
		{
			get	{ return SelectorRelay;	}
		}
		public SelectorSemiconductorRelayScript SelectorRelay
		{
			get { return (SelectorSemiconductorRelayScript)base.SelectorRelay; }
		}


		public override object Clone()
		{
			return new IvSweepScriptFunction(this);
		}


		/// <summary>
		/// Performs no checks.
		/// </summary>
		public void Inspect()
		{ }


		public void Evaluate(IScriptContext context)
		{
			Throw.ForNull((object)context);

			// Parts are evaluated in a fixed order, starting with ports and ending with the
			// selector relay.
			this.Port.Evaluate(context);
			this.Sweep.Evaluate(context);
			this.Bias.Evaluate(context);
			this.Pulse.Evaluate(context);
			// Monitor and ADC settings are skipped when monitoring is off or uses the local
			// potentiometer.
			switch (this.SwitchMonitorMode())
			{
			case IvSweepMonitorSetup.Modes.Off:
			case IvSweepMonitorSetup.Modes.LocalPotentiometer:
				break;
			default:
				this.Monitor.Evaluate(context);
				this.Adc.Evaluate(context);
				break;
			};
			this.Timing.Evaluate(context);
			this.Wait.Evaluate(context);
			this.Spgu.Evaluate(context);
			this.SelectorRelay.Evaluate(context);
		}


		/// <summary>
		/// Wait is not written here, and monitor and ADC are packed regardless of the monitor mode.
		/// </summary>
		public void Pack(IParameterPack package)
		{
			this.Port.Pack(package);
			this.Sweep.Pack(package);
			this.Bias.Pack(package);
			this.Pulse.Pack(package);
			this.Monitor.Pack(package);
			this.Timing.Pack(package);
			this.Adc.Pack(package);
			this.Spgu.Pack(package);
			this.SelectorRelay.Pack(package);
		}


		[Obsolete("Use Unpack(:IPackage, :IParameterTranslatorSet) instead")]
		public void Unpack(IParameterPack package)
		{
			this.Unpack(package, new TranslationSet(), new Instrumentation.Models.ValraNix.Primitives.DefaultParameterTranslatorSet());
		}


		/// <summary>
		/// Only Port and Monitor receive the translations and translators; the other parts use
		/// their single-argument Unpack, and Wait is not read.
		/// </summary>
		public void Unpack(IParameterPack package, TranslationSet transrations, IParameterTranslatorSet translators)
		{
			this.Port.Unpack(package, transrations, translators);
			this.Sweep.Unpack(package);
			this.Bias.Unpack(package);
			this.Pulse.Unpack(package);
			this.Monitor.Unpack(package, transrations, translators);
			this.Timing.Unpack(package);
			this.Adc.Unpack(package);
			this.Spgu.Unpack(package);
			this.SelectorRelay.Unpack(package);
		}
		#region Privates


		/// <summary>
		/// Descriptors are handled from the fourth down to the first, and each is inserted at the
		/// front of the port sequence, so ports end up in configuration order. For example, with
		/// two SMUs the ports become units[0] then units[1], units[1] gets a voltage bias, and
		/// units[0] drives the primary voltage sweep. Descriptors past the fourth are not used.
		/// </summary>
		static private IvSweepScriptFunction FabricateMinimum(ISetupContext context)
		{
			SmuDescriptorSet units = context.Configuration.Map.GetSmuDescriptors();
			IvSweepScriptFunction result = new IvSweepScriptFunction(context);
			if (units.Count > 3)
			{
				// The fourth unit is biased in common mode rather than given a voltage bias.
				result.Port.Sequence.Insert(0, units[3]);
				// Add may return a different setup type, in which case no bias option is set.
				SmuIvBiasSetup item = result.Bias.Sequence.Add(units[3]) as SmuIvBiasSetup;
				if (item != null)
					item.InCommonMode = true;
			}
			if (units.Count > 2)
			{
				result.Port.Sequence.Insert(0, units[2]);
				SmuIvBiasSetup item = result.Bias.Sequence.Add(units[2]) as SmuIvBiasSetup;
				if (item != null)
					item.Bias = item.VBias;
			}
			if (units.Count > 1)
			{
				result.Port.Sequence.Insert(0, units[1]);
				SmuIvBiasSetup item = result.Bias.Sequence.Add(units[1]) as SmuIvBiasSetup;
				if (item != null)
					item.Bias = item.VBias;
			}
			if (units.Count > 0)
			{
				result.Port.Sequence.Insert(0, units[0]);
				PrimaryIvSweepSetup item = result.Sweep.Primary;
				item.Sweep = item.VSweep;
				item.VSweep.SmuDscr = units[0];
			}
			// With no SMU configured, a virtual descriptor created from 1 takes the port and the
			// primary sweep, so the setup still has a sweep unit.
			if (units.Count == 0)
			{
				SmuDescriptor defunct = SmuDescriptor.CreateVirtual(1);
				result.Port.Sequence.Insert(0, defunct);
				PrimaryIvSweepSetup item = result.Sweep.Primary;
				item.Sweep = item.VSweep;
				item.VSweep.SmuDscr = defunct;
			}
			return result;
		}
		#endregion
	}
}
