/*
 * Holds the SPGU output impedance mode for one SPGU, either as a descriptor from the inherited
 * setup or as text that has not been resolved. Assigning Impedance clears the text. Pack writes
 * the text when it is present and the descriptor's string form otherwise, under an index so
 * several units share one parameter name. Unpack keeps a value that matches a known mode as the
 * descriptor and stores anything else as text. Evaluate later turns that text into a descriptor
 * from the allowed set, and reports a failed match with the option set and the unit's name.
 */
namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    #region - Using directive


    using Agilent.B1500.DataModels;
    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
    using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
    using Agilent.B1500.Transport;

    using ServiceInterface = Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
    using P = Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
    #endregion
    //-------------------------------------------------------------------

    /// <summary>
    /// <para>
    /// A class element of an SpguOutputImpedanceScriptSequence object.
    /// This class represents the output impedance mode for SPGU.
    /// </para>
    /// </summary>

    public class SpguOutputImpedanceScript : P.SpguOutputImpedanceSetup		// SPGU Output Impedance Mode
        , ServiceInterface.ISpguOutputImpedanceScript
    {
        /// <summary>
        /// Pending impedance text; null means base.Impedance is the value in force.
        /// </summary>
        private string impedanceScript;

        //-------------------------------------------------------------------
        #region - Constructor/destructor
        //-------------------------------------------------------------------

        /// <summary>
        /// Creates a new instance of the SpguOutputImpedanceScript class.
        /// </summary>
        public SpguOutputImpedanceScript()
            : this(new NullSetupContext(), SpguDescriptor.CreateVirtual())
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="x">A SpguOutputImpedanceScript object.</param>
        public SpguOutputImpedanceScript(SpguOutputImpedanceScript x)
            : base(x)
        {
            impedanceScript = x.impedanceScript;
        }

        /// <summary>
        /// Creates a new instance of the SpguOutputImpedanceScript class.
        /// </summary>
        /// <param name="context">A setup context object</param>
        /// <param name="spguDscr">An SpguDescriptor object to specify an SPGU.</param>
        public SpguOutputImpedanceScript(ISetupContext context, SpguDescriptor spguDscr)
            : base(context, spguDscr)
        {
            impedanceScript = null;
        }
        #endregion
        //-------------------------------------------------------------------
        #region - Properties
        //-------------------------------------------------------------------

        public override IDescriptor Impedance
        {
            get
            {
                return base.Impedance;
            }
            set
            {
                base.Impedance = value;
                // Clearing the text makes an explicitly assigned mode win over any earlier script.
                impedanceScript = null;
            }
        }

        public string ImpedanceScript
        {
            get
            {
                return impedanceScript;
            }
            set
            {
                // Does not touch Impedance, so a stored descriptor remains until Evaluate replaces
                // it.
                impedanceScript = value;
            }
        }
        #endregion
        //-------------------------------------------------------------------
        #region - Methods
        //-------------------------------------------------------------------

        public override object Clone()
        {
            return new SpguOutputImpedanceScript(this);
        }

        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);

            EvaluateImpedanceScript(context);
        }

        public void Pack(IParameterPack package, int index)
        {
            Throw.ForNull(package);

            // Script text wins over the descriptor, so a setting that has not been evaluated is
            // not replaced by the stale descriptor when packed.
            if (ImpedanceScript != null)
            {
                package.AddParameter("Measurement.Spgu.OutputImpedance.Impedance", index, ImpedanceScript);
            }
            else
            {
                package.AddParameter("Measurement.Spgu.OutputImpedance.Impedance", index, Impedance.ToString());
            }
        }

        public void Unpack(IParameterPack package, int index)
        {
            Throw.ForNull(package);

            Parameter parImped = package.Parameters["Measurement.Spgu.OutputImpedance.Impedance", index];
            if (parImped != null)
            {
                string s = null;
                parImped.GetValue(ref s);

                {
                    // A string that names a known mode becomes the descriptor through the
                    // Impedance setter, which also drops any old script.
                    IDescriptor desc = P.SpguOutputImpedanceSetup.OutputImpedanceMode.FindInSet(s);
                    if(desc != null)
                    {
                        Impedance = desc;
                        return;
                    }
                }

                // Text that matches no mode is kept verbatim, to be resolved by a script context
                // in Evaluate.
                impedanceScript = s;
            }
        }
        #endregion

        #region - Private methods
        //-------------------------------------------------------------------

        private void EvaluateImpedanceScript(IScriptContext context)
        {
            if (impedanceScript == null)
            {
                return;
            }

            try
            {
                // Assigning base.Impedance calls the inherited setter directly and bypasses this
                // class's override. The script text therefore survives evaluation and can be
                // evaluated again in another context.
                base.Impedance = DescriptorResolver.Resolve(context.EvaluateAsString(impedanceScript), P.SpguOutputImpedanceSetup.OutputImpedanceMode.Set);
            }
            catch (Agilent.B1500.Test.Methods.ServiceInterface.NonStringScriptException)
            {
                throw;
            }
            catch (UnresolvedDescriptorException e)
            {
                // An unresolved value is reported with the allowed mode set and the SPGU's VName,
                // which identifies the unit that received the bad option.
                throw new P.ServiceInterface.SpguOutputImpedanceModeOutOfOptionsException(e.Value, P.SpguOutputImpedanceSetup.OutputImpedanceMode.Set, SpguDscr.VName);
            }
        }
        #endregion
        //-------------------------------------------------------------------
    }
    //-------------------------------------------------------------------
}
