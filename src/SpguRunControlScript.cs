/*
 * Wraps the SPGU run control setup with script-enabled continuous and burst modes and exposes them
 * through the script interface. Evaluate forwards to whichever mode is currently effective, if
 * that mode is itself scriptable. Pack writes the run type and the burst settings. Unpack reads
 * the run type back to choose the effective mode, then restores the burst settings.
 */
using System;

using T = Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Transport;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
	public class SpguRunControlScript : SpguRunControlSetup, T.ISpguRunControlScript
	{
        #region Constructor
		public SpguRunControlScript() : this(new NullSetupContext()) {}


		/// <summary>
		/// The base receives script-enabled mode objects here, and the casts in Continuous and
		/// Burst rely on that.
		/// </summary>
		public SpguRunControlScript(ISetupContext context) : 
            base(context, new SpguContinuousRunModeScript(), new SpguBurstRunModeScript()) {}


		protected SpguRunControlScript(SpguRunControlScript x) : base(x) {}
		#endregion


        #region Accessor
        // hide base type member - provide a script-enabled mode instead
        T.ISpguContinuousRunModeScript T.ISpguRunControlScript.Continuous
        {
            get { return (SpguContinuousRunModeScript)Continuous; }
        }

        // hide the provided inherited property, returning a script-enabled mode instead
        public new SpguContinuousRunModeScript Continuous
        {
            get { return (SpguContinuousRunModeScript)base.Continuous; }
        }

        // hide base type member - provide a script-enabled mode instead
        T.ISpguBurstRunModeScript T.ISpguRunControlScript.Burst
        {
            get { return (SpguBurstRunModeScript)Burst; }
        }

        // hide the provided inherited property, returning a script-enabled mode instead
        public new SpguBurstRunModeScript Burst
        {
            get { return (SpguBurstRunModeScript)base.Burst; }
        }

        // hide base type member - provide a dummy instead
        T.ISpguDurationRunModeScript T.ISpguRunControlScript.Duration
        {
            // The script interface offers no duration mode; callers get null.
            get { return null; }
        }
		#endregion



        #region Implementation of ICloneable<SpguRunControlScript> Members

        public override object Clone()
        {
            return new SpguRunControlScript(this);
        }

        #endregion


        #region Implementation of IScript Members

        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);

            // Effective is the mode currently selected, and a mode that does not implement IScript
            // is skipped without error.
            IScript override_script = base.Effective as IScript;
            if (override_script != null)
            {
                override_script.Evaluate(context);
            }
        }

        #endregion

        #region Implementation of IPackable Members

        public void Pack(IParameterPack package)
        {
            Throw.ForNull(package);

            // pack scriptable parameters
            package.AddParameter("Measurement.Spgu.RunControl.Type", 0, this.Type.ToString());
            // Burst settings are packed whatever the run type is, so Unpack can restore them even
            // when Continuous is effective.
            this.Burst.Pack(package);
        }


        public void Unpack(IParameterPack package)
        {
            Throw.ForNull(package);

            // An absent type parameter, or text that FindInSet does not match, leaves Effective
            // unchanged; only Continuous or Burst can be chosen here.
            Parameter switch_param = package.Parameters["Measurement.Spgu.RunControl.Type"];
            if (switch_param != null)
            {
                string value = null;
                switch_param.GetValue(ref value);
                IDescriptor run_mode = SpguRunControlSetup.RunType.FindInSet(value);
                if (run_mode != null)
                {
                    if (run_mode.Equals(SpguRunControlSetup.RunType.Continuous))
                    {
                        base.Effective = this.Continuous;
                    }
                    else if (run_mode.Equals(SpguRunControlSetup.RunType.Burst))
                    {
                        base.Effective = this.Burst;
                    }
                }
            }

            // Runs whether or not a run type was found.
            this.Burst.Unpack(package);
        }
        #endregion

    }
}
