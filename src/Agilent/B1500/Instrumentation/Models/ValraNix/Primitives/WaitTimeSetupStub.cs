/*
 * Holds two matching groups of wait-time settings, one for the source and one for the monitor,
 * each made of a coefficient, an offset and a status descriptor. The public constructor fills in
 * the defaults. Clone goes through the protected copy constructor, which copies all six values.
 * Every property is virtual, so a subclass can change how a value is read or stored.
 */
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Instrumentation.Models.ValraNix.Primitives
{
    /// <summary>
    /// Wait times of the source and the monitor, held but never applied: each a coefficient
    /// (1 by default), an offset (0 by default) and a status switch (on by default). Null values
    /// are refused.
    /// </summary>
    public class WaitTimeSetupStub : Setup
    {
        // --- CONSTRUCTORS ---
        public WaitTimeSetupStub(ISetupContext context)
            : base(context)
        {
            // All six fields get a non-null value here, and each setter refuses null, so the
            // getters never return null.
            sourceCoeff = new FullScaleQualifiedDouble(1.0);
            sourceOffset = new FullScaleQualifiedDouble(0.0);
            sourceStat = Switch.On;
            monitorCoeff = new FullScaleQualifiedDouble(1.0);
            monitorOffset = new FullScaleQualifiedDouble(0.0);
            monitorStat = Switch.On;
        }

        protected WaitTimeSetupStub(WaitTimeSetupStub x)
            : base(x)
        {
            // These lines assign references rather than copies, so the clone and the original
            // share the same value objects until a setter on one of them replaces a value.
            sourceCoeff = x.sourceCoeff;
            sourceOffset = x.sourceOffset;
            sourceStat = x.sourceStat;
            monitorCoeff = x.monitorCoeff;
            monitorOffset = x.monitorOffset;
            monitorStat = x.monitorStat;
        }

        // --- PUBLISHED PROPERTIES ---
        public virtual IQualifiedDouble SourceCoeff
        {
            get { return sourceCoeff; }
            set { Throw.ForNull(value); sourceCoeff = value; }
        }

        public virtual IQualifiedDouble SourceOffset
        {
            get { return sourceOffset; }
            set { Throw.ForNull(value); sourceOffset = value; }
        }

        /// <summary>
        /// The status accepts any IDescriptor, not only the Switch values used as defaults.
        /// </summary>
        public virtual IDescriptor SourceStat
        {
            get { return sourceStat; }
            set { Throw.ForNull(value); sourceStat = value; }
        }

        public virtual IQualifiedDouble MonitorCoeff
        {
            get { return monitorCoeff; }
            set { Throw.ForNull(value); monitorCoeff = value; }
        }

        public virtual IQualifiedDouble MonitorOffset
        {
            get { return monitorOffset; }
            set { Throw.ForNull(value); monitorOffset = value; }
        }

        public virtual IDescriptor MonitorStat
        {
            get { return monitorStat; }
            set { Throw.ForNull(value); monitorStat = value; }
        }

        // --- PUBLISHED METHODS ---
        public override object Clone()
        {
            // A subclass must override Clone to return its own type; without that, cloning it
            // yields a plain WaitTimeSetupStub.
            return new WaitTimeSetupStub(this);
        }

        // --- PRIVATE FIELDS ---
        private IQualifiedDouble sourceCoeff;
        private IQualifiedDouble sourceOffset;
        private IDescriptor sourceStat;
        private IQualifiedDouble monitorCoeff;
        private IQualifiedDouble monitorOffset;
        private IDescriptor monitorStat;
    }
}
