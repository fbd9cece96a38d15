namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    #region - Using directive

    using System;

    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
    using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
    using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
    using Agilent.B1500.Transport;
    using SpaPrim = Agilent.B1500.Instrumentation.Models.Spa.Primitives;
    using ServiceInterface = Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
    using P = Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;

    #endregion
    //-------------------------------------------------------------------

    /// <summary>
    /// This class represents the SPGU port.
    /// </summary>

    public class SpguPortScript			// SPGU port
        : P.SpguPortSetup
        , ServiceInterface.ISpguPortScript
    {
        /// <summary>
        /// Holds port text that could not be parsed as a descriptor; null means SpguDscr is
        /// authoritative.
        /// </summary>
        private string spguDscrScript;

        //-------------------------------------------------------------------
        #region - Constructor/destructor
        //-------------------------------------------------------------------

        /// <summary>
        /// Creates a new instance of the SpguPortScript class.
        /// </summary>
        public SpguPortScript()
            : this(new NullSetupContext(), SpguDescriptor.CreateVirtual(0))
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="x">An SpguPortScript object.</param>
        protected SpguPortScript(SpguPortScript x)
            : base(x)
        {
            spguDscrScript = x.spguDscrScript;
        }

        /// <summary>
        /// Creates a new instance of the SpguPortScript class.
        /// </summary>
        /// <param name="context">A setup context object</param>
        /// <param name="spguDscr">An SpguDescriptor object to specify an SPGU.</param>
        public SpguPortScript(ISetupContext context, SpguDescriptor spguDscr)
            : base(context, spguDscr)
        {
            this.spguDscrScript = null;
        }
        #endregion
        //-------------------------------------------------------------------
        #region - Properties
        //-------------------------------------------------------------------

        public override SpguDescriptor SpguDscr
        {
            get
            {
                return base.SpguDscr;
            }
            set
            {
                base.SpguDscr = value;
                // A directly set port drops any pending script text.
                spguDscrScript = null;
            }
        }

        /// <summary>
        /// Gets a textual script that represents the SPGU port number (slot and terminal numbers).
        /// </summary>
        /// <remarks>
        /// <para>
        /// You can use this property when a textual script could not be parsed and converted to an SpguDescriptor.
        /// </para>
        /// </remarks>
        public string SpguDscrScript
        {
            get
            {
                return spguDscrScript;
            }
            set
            {
                // Null, empty or all-whitespace text clears the script; other text is trimmed
                // before use.
                if (value == null || (value = value.Trim()).Length == 0)
                {
                    spguDscrScript = null;
                }
                else
                {
                    try
                    {
                        // Text that parses as a port becomes the descriptor at once, and the
                        // setter clears the script.
                        SpguDscr = SpguDescriptor.Parse(value);  // Number parse failed --> ArgumentException
                    }
                    catch (ArgumentException)
                    {
                        // Unparseable text is stored trimmed, for evaluation against the script
                        // context later.
                        spguDscrScript = value;
                    }
                }
            }
        }
        #endregion
        //-------------------------------------------------------------------
        #region - Methods
        //-------------------------------------------------------------------

        /// <summary>
        /// Perform a explicit deep copy.
        /// </summary>
        /// <returns>The copied object.</returns>
        public override object Clone()
        {
            return new SpguPortScript(this);
        }

        /// <summary>
        /// Evaluates the textual script of the SPGU port.
        /// </summary>
        /// <param name="context">A script context object to evaluate.</param>
        public void Evaluate(IScriptContext context)
        {
            Throw.ForNull(context);

            EvaluateSpguDscrScript(context);
        }

        /// <summary>
        /// Save current values to the specified parameter pack.
        /// </summary>
        /// <param name="package">An IParameterPackage object which manages SpguPortSetup parameters.</param>
        /// <param name="index">An index number to save current time setup parameters.</param>
        public void Pack(IParameterPack package, int index)
        {
            Throw.ForNull(package);

            package.AddParameter("Measurement.Port.Unit", index, SpguDscrScript == null ? SpguDscr.ToString() : SpguDscrScript);
        }

        /// <summary>
        /// Load current values from the specified parameter pack.
        /// </summary>
        /// <param name="package">An IParameterPackage object which manages SpguPortSetup parameters.</param>
        /// <param name="index">An index number to load current time setup parameters.</param>
        [Obsolete("Use Unpack(:IPackage, :int, :TranslationSet, :IParameterTranslatorSet) instead")]
        public void Unpack(IParameterPack package, int index)
        {
            // Loads with an empty translation set and the default translators.
            Unpack(package, index, new TranslationSet(), new DefaultParameterTranslatorSet());
        }

        /// <summary>
        /// Load parameters from the specified parameter pack.
        /// </summary>
        /// <param name="package">An IParameterPack object that manages SpguPortSetup parameters.</param>
        /// <param name="index">An index number to load /w parameters.</param>
        /// <param name="translations">Translation set object</param>
        [Obsolete("Use Unpack(:IPackage, :int, :TranslationSet, :IParameterTranslatorSet) instead")]
        public void Unpack(IParameterPack package, int index, TranslationSet translations)
        {
            Unpack(package, index, translations, new DefaultParameterTranslatorSet());
        }

        /// <summary>
        /// Load parameters from the specified parameter pack.
        /// </summary>
        /// <param name="package">An IParameterPack object that manages SpguPortSetup parameters.</param>
        /// <param name="index">An index number to load /w parameters.</param>
        /// <param name="translations">Translation set object</param>
        /// <param name="translators">Parameter translator set object.</param>
        public void Unpack(IParameterPack package, int index, TranslationSet translations, SpaPrim.IParameterTranslatorSet translators)
        {
            Throw.ForNull(package);

            Parameter ioDataSet = package.Parameters["Measurement.Port.Unit", index];
            if (ioDataSet != null)
            {
                string s = null;
                ioDataSet.GetValue(ref s);

                try
                {
                    // The raw text goes through the unit translator and then the key's translation
                    // before parsing, so a renamed unit still resolves.
                    SpguDscr =
                        SpguDescriptor.Parse(
                            translations["Measurement.Port.Unit"].Translate(
                                translators.Unit.Translate(s).ToString())
                        );  // Convert textual script --> ArgumentException
                }
                catch (ArgumentException)
                {
                    // Text that fails to parse is kept, after the package-level translation only,
                    // through the SpguDscrScript setter, which trims it and parses it again.
                    SpguDscrScript = translations["Measurement.Port.Unit"].Translate(s);
                }
            }
        }
        #endregion

        #region - Private methods
        //-------------------------------------------------------------------

        private void EvaluateSpguDscrScript(IScriptContext context)
        {
            if (spguDscrScript == null)
            {
                return;
            }

            try
            {
                // Assigned through base so the script text is kept after evaluation.
                base.SpguDscr = (SpguDescriptor)context.EvaluateAsDescriptor(spguDscrScript);
            }
            catch (Agilent.B1500.Test.Methods.ServiceInterface.NonDescriptorScriptException)
            {
                // Both a non-descriptor result and a descriptor of another kind surface as the
                // same SPGU-specific error.
                throw new ServiceInterface.NonSpguDescriptorScriptException(spguDscrScript);
            }
            catch (InvalidCastException)
            {
                throw new ServiceInterface.NonSpguDescriptorScriptException(spguDscrScript);
            }
        }
        #endregion
        //-------------------------------------------------------------------
    }
    //-------------------------------------------------------------------

    /// <summary>
    /// The SpguPortScriptProvider class is used for class factory in order to
    /// create SpguPortScript objects.
    /// </summary>

    public class SpguPortScriptProvider         // SPGU port provider with script
        : SpguPortSetupProvider
    {
        /// <summary>
        /// Creates an instance of the SpguPortScript class.
        /// </summary>
        /// <param name="context">A SetupContext object used to create an SpguPortSetup object.</param>
        /// <param name="spguDscr">An SpguDescriptor identifies an SPGU.</param>
        /// <returns>An SpguPortScript object.</returns>
        protected override ChannelUnitPortSetup Create(ISetupContext context, SpguDescriptor spguDscr)
        {
            // Makes the provider hand out scriptable port setups.
            return new SpguPortScript(context, spguDscr);
        }
    }
    //-------------------------------------------------------------------
}
