namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    #region - Using directive

    using Agilent.B1500.DataModels;
    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
    using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
    using Agilent.B1500.Transport;

    using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
    using SpaPrim = Agilent.B1500.Instrumentation.Models.Spa.Primitives;

    using ServiceInterface = Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
    using P = Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
    #endregion
    //-------------------------------------------------------------------

    public class SpguPulseScript // SPGU pulse output setup
        : P.SpguPulseSetup
        , ServiceInterface.ISpguPulseScript
    {
        /// <summary>
        /// Holds the unresolved pulse type expression; null means PulseType is authoritative.
        /// </summary>
        private string pulseTypeScript;

        //-------------------------------------------------------------------
        #region - Constructor/destructor

        /// <summary>
        /// Creates a new instance of the SpguPulse class.
        /// </summary>
        public SpguPulseScript()
               : this(new NullSetupContext(), SpguDescriptor.CreateVirtual())
        {
        }

        /// <summary>
        /// Creates a new instance of the SpguPulse class.
        /// </summary>
        /// <param name="context">A setup context object</param>
        /// <param name="spguDscr">An SpguDescriptor object to specify an SPGU.</param>
        public SpguPulseScript(ISetupContext context, SpguDescriptor spguDscr)
            : this(context, spguDscr, new SpguPulseSourceScript())
        {
        }

        /// <summary>
        /// Creates a new instance of the SpguPulse class.
        /// </summary>
        /// <param name="context">A setup context object</param>
        /// <param name="spguDscr">An SpguDescriptor object to specify an SPGU.</param>
        /// <param name="primary">An SpguPulseSourceSetup object to specify SPGU's primary output.</param>
        protected SpguPulseScript(ISetupContext context, SpguDescriptor spguDscr, SpguPulseSourceScript primary)
            : base(context, spguDscr, primary)
        {
            pulseTypeScript = null;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="x">An SpguPulseScript object.</param>
        protected SpguPulseScript(SpguPulseScript x)
            : base(x)
        {
            pulseTypeScript = x.pulseTypeScript;
        }
        #endregion
        //-------------------------------------------------------------------
        #region - Properties

        public override IDescriptor PulseType
        {
            get
            {
                return base.PulseType;
            }
            set
            {
                base.PulseType = value;
                // A directly set pulse type drops the pending script.
                pulseTypeScript = null;
            }
        }

        public string PulseTypeScript
        {
            get
            {
                return pulseTypeScript;
            }
            set
            {
                pulseTypeScript = value;
            }
        }

        /// <summary>
        /// Gets a primary output setup object.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property is covariant to SpguPulseSetup.Primary property.
        /// </para>
        /// </remarks>
        ServiceInterface.ISpguPulseSourceScript ServiceInterface.ISpguPulseScript.Primary
        {
            get
            {
                return (ServiceInterface.ISpguPulseSourceScript)base.Primary;
            }
        }

        /// <summary>
        /// Gets a primary output setup object.
        /// </summary>
        public SpguPulseSourceScript Primary
        {
            get
            {
                // The cast holds only while the primary given to the base is a
                // SpguPulseSourceScript, as the constructors ensure.
                return (SpguPulseSourceScript)base.Primary;
            }
        }

        /// <summary>
        /// Gets a secondary output setup object.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This property is covariant to SPGUPulseSetup.Secondary property.
        /// In the case of an SPGU setup, this property is always NULL value.
        /// </para>
        /// </remarks>
        ServiceInterface.ISpguPulseSourceScript ServiceInterface.ISpguPulseScript.Secondary
        {
            get
            {
                // An SPGU setup has no secondary output here, so this is always null.
                return null;
            }
        }

        /// <summary>
        /// Gets a pulse switch setup object.
        /// </summary>
        /// <remarks>
        /// This property was declared but not supported in this version.
        /// </remarks>
        ServiceInterface.ISpguPulseSwitchScript ServiceInterface.ISpguPulseScript.PulseSwitch
        {
            get
            {
                return null;
            }
        }
        #endregion
        //-------------------------------------------------------------------
        #region - Methods

        public override object Clone()
        {
            return new SpguPulseScript(this);
        }

        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);
            // Pulse type is resolved before the primary source script is evaluated.
            EvaluatePulseTypeScript(context);
            Primary.Evaluate(context);
        }

        public void Pack(IParameterPack package, int index)
        {
            Throw.ForNull(package);

            if (pulseTypeScript != null)
            {
                package.AddParameter("Measurement.Spgu.Pulse.PulseUnit.PulseType", index, PulseTypeScript);
            }
            else
            {
                package.AddParameter("Measurement.Spgu.Pulse.PulseUnit.PulseType", index, PulseType.ToString());
            }

            // The primary source is packed under the same index as the pulse type.
            Primary.Pack(package, index);
        }

        public void Unpack(IParameterPack package, int index)
        {
            Throw.ForNull(package);

            Parameter parPulse = package.Parameters["Measurement.Spgu.Pulse.PulseUnit.PulseType", index];
            if (parPulse != null)
            {
                string s = null;
                parPulse.GetValue(ref s);

                {
                    // Text naming a known pulse type becomes the descriptor; anything else,
                    // including null, is stored as a script.
                    IDescriptor desc = P.SpguPulseSetup.SpguPulseType.FindInSet(s);
                    if(desc != null)
                    {
                        PulseType = desc;
                    }
                    else
                    {
                        pulseTypeScript = s;
                    }
                }
            }

            // The primary source is unpacked even when the pulse type parameter is missing.
            Primary.Unpack(package, index);
        }
        #endregion

        #region - Private methods

        private void EvaluatePulseTypeScript(IScriptContext context)
        {
            if (pulseTypeScript == null)
            {
                return;
            }

            try
            {
                // Assigned through base so the script survives evaluation.
                base.PulseType = DescriptorResolver.Resolve(context.EvaluateAsString(pulseTypeScript), P.SpguPulseSetup.SpguPulseType.Set);   
            }
            catch (Agilent.B1500.Test.Methods.ServiceInterface.NonStringScriptException)
            {
                throw;
            }
            catch (UnresolvedDescriptorException e)
            {
                // Reported with the allowed pulse types and unit name.
                throw new SpaPrim.ServiceInterface.SpguPulseTypeOutOfOptionsException(e.Value, P.SpguPulseSetup.SpguPulseType.Set, base.VName);
            }
        }
        #endregion
        //-------------------------------------------------------------------
    }
    //-------------------------------------------------------------------
}
