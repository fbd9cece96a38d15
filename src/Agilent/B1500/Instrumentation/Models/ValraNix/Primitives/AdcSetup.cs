using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// Converter settings: the high-resolution and the high-speed converter.
    /// </summary>
    public class AdcSetup : Setup
    {
        // --- CONSTRUCTORS ---
        public AdcSetup(ISetupContext context, HrAdcSetup hrAdc, HsAdcSetupStub hsAdc)
            : base(context)
        {
            Throw.ForNullArgs(hrAdc, hsAdc);
            this.hrAdc = hrAdc;
            this.hsAdc = hsAdc;
        }

        /// <summary>
        /// Copy constructor: both converters are cloned.
        /// </summary>
        protected AdcSetup(AdcSetup x)
            : base(x)
        {
            hrAdc = (HrAdcSetup) x.hrAdc.Clone();
            hsAdc = (HsAdcSetupStub) x.hsAdc.Clone();
        }

        // --- PUBLISHED PROPERTIES ---
        public HrAdcSetup HrAdc
        {
            get { return hrAdc; }
        }

        public HsAdcSetupStub HsAdc
        {
            get { return hsAdc; }
        }

        // --- PUBLISHED METHODS ---
        public override object Clone()
        {
            return new AdcSetup(this);
        }

        // --- PRIVATE FIELDS ---
        private readonly HrAdcSetup hrAdc;
        private readonly HsAdcSetupStub hsAdc;
    }
}
