/*
 * Holds the SPGU burst run count in one of two forms: as a number through the inherited setup, or
 * as script text that is turned into a number later. The Count setter and CountScript keep these
 * forms apart, because assigning a number clears the script. Pack writes the script whenever one
 * is set and the number otherwise. Unpack reads the same parameter back, keeping text as script,
 * and it also keeps numbers that the setup refuses as script text. Evaluate must run with a script
 * context before the number reflects a stored script.
 */
namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    #region - Using directive


    using Agilent.B1500.DataModels;
    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
    using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
    using Agilent.B1500.Transport;

    using ServiceInterface = Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
    using SpaPrim = Agilent.B1500.Instrumentation.Models.Spa.Primitives;
    using P = Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
    #endregion
    //-------------------------------------------------------------------

    public class SpguBurstRunModeScript               // Burst run mode
        : P.SpguBurstRunModeSetup
        , ServiceInterface.ISpguBurstRunModeScript
    {
        /// <summary>
        /// Count text that has not been evaluated yet; null means the inherited Count is the value
        /// in force.
        /// </summary>
        private string countScript;

        //-------------------------------------------------------------------
        #region - Constructor/destructor

        /// <summary>
        /// Creates a new instance of the SpguBurstRunMode class.
        /// </summary>
        public SpguBurstRunModeScript()
            : this(new NullSetupContext())
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="x">A SpguBurstRunMode object.</param>
        public SpguBurstRunModeScript(SpguBurstRunModeScript x)
            : base(x)
        {
            countScript = x.countScript;
        }

        /// <summary>
        /// Creates a new instance of the SpguBurstRunMode class.
        /// </summary>
        /// <param name="context">A setup context object</param>
        public SpguBurstRunModeScript(ISetupContext context)
            : base(context)
        {
            countScript = null;
        }
        #endregion
        //-------------------------------------------------------------------
        #region - Properties

        public override IQualifiedDouble Count
        {
            get
            {
                return base.Count;
            }
            set
            {
                base.Count = value;
                // Clearing the script makes a directly set number win, so Pack and Evaluate stop
                // using stale text.
                countScript = null;
            }
        }
        public string CountScript
        {
            get
            {
                return countScript;
            }
            set
            {
                countScript = value;
            }
        }
        #endregion
        //-------------------------------------------------------------------
        #region - Methods

        public override object Clone()
        {
            return new SpguBurstRunModeScript(this);
        }

        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);
            EvaluateCountScript(context);
        }

        public void Pack(IParameterPack package)
        {
            Throw.ForNull(package);

            if (CountScript != null)
            {
                package.AddParameter("Measurement.Spgu.RunControl.Count", 0, CountScript);
            }
            else
            {
                package.AddParameter("Measurement.Spgu.RunControl.Count", 0, Count.Value);
            }
        }

        public void Unpack(IParameterPack package)
        {
            Throw.ForNull(package);

            Parameter parCount = package.Parameters["Measurement.Spgu.RunControl.Count"];
            if (parCount != null)
            {
                // A string value takes priority: if the parameter yields text, it is kept as
                // script and the numeric read is skipped.
                string s = null;
                parCount.GetValue(ref s);

                if (s != null)
                {
                    CountScript = s;
                    return;
                }

                // Seeded with the current count, so that value is what SetCount receives if
                // GetValue leaves the reference unchanged.
                double d = Count.Value;
                parCount.GetValue(ref d);

                try
                {
                    SetCount(new Agilent.B1500.DataModels.FullScaleQualifiedDouble(d));
                }
                catch (SpaPrim.ServiceInterface.SetupException)
                {
                    // A number that SetCount refuses is kept as script text rather than dropped,
                    // so it still packs back out and is checked again in Evaluate.
                    CountScript = d.ToString();
                }
            }
        }
        #endregion

        #region - Service's support methods

        private void EvaluateCountScript(IScriptContext context)
        {
            if (countScript == null)
            {
                return;
            }

            try
            {
                // The script is evaluated as a number and passed through SetCount, so the base
                // setup's checks apply; the script text itself is left in place.
                SetCount(context.EvaluateAsNumeric(countScript));
            }
            catch (Agilent.B1500.Test.Methods.ServiceInterface.NonNumericScriptException)
            {
                // Errors from non-numeric scripts pass unchanged to the caller of Evaluate.
                throw;
            }
        }
        #endregion
        //-------------------------------------------------------------------
    }
    //-------------------------------------------------------------------
}
