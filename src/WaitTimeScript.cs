/*
 * Adds optional script text to the six settings of the inherited wait time stub: source and
 * monitor coefficient, offset and stat. As in the pulse source script, setting a value through its
 * property clears its script, while setting a script leaves the value alone. Evaluate does nothing
 * and this class defines no Pack or Unpack, so the scripts are only stored and carried through
 * cloning.
 */
using System;

using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    public class WaitTimeScript : WaitTimeSetupStub, IWaitTimeScript
    {
        /// <summary>
        /// Null means the inherited value applies as is; each field pairs with the value property
        /// of the same name.
        /// </summary>
        private string sourceCoeffScript;
        private string sourceOffsetScript;
        private string sourceStatScript;
        private string monitorCoeffScript;
        private string monitorOffsetScript;
        private string monitorStatScript;

        #region Constructor
        /// <summary>
        /// ctor
        /// </summary>
        public WaitTimeScript() : base( new NullSetupContext() )
        {
            // A new instance starts with every value unscripted.
            this.sourceCoeffScript = null;
            this.sourceOffsetScript = null;
            this.sourceStatScript = null;
            this.monitorCoeffScript = null;
            this.monitorOffsetScript = null;
            this.monitorStatScript = null;
        }

        /// <summary>
        /// copy ctor
        /// </summary>
        /// <param name="x"></param>
        protected WaitTimeScript( WaitTimeScript x ) : base( x )
        {
            // Strings are immutable, so the clone can share them and is unaffected by later script
            // changes on the original.
            this.sourceCoeffScript = x.sourceCoeffScript;
            this.sourceOffsetScript = x.sourceOffsetScript;
            this.sourceStatScript = x.sourceStatScript;
            this.monitorCoeffScript = x.monitorCoeffScript;
            this.monitorOffsetScript = x.monitorOffsetScript;
            this.monitorStatScript = x.monitorStatScript;
        }
        #endregion



        #region Accessor
        public override IQualifiedDouble SourceCoeff
        {
            get { return base.SourceCoeff; }
            // Assigning a coefficient drops its script, and the other five overrides do the same
            // for their own values.
            set { base.SourceCoeff = value; this.sourceCoeffScript = null; }
        }

        public string SourceCoeffScript
        {
            get { return this.sourceCoeffScript; }
            set { this.sourceCoeffScript = value; }
        }

        public override IQualifiedDouble SourceOffset
        {
            get { return base.SourceOffset; }
            set { base.SourceOffset = value; this.sourceOffsetScript = null; }
        }

        public string SourceOffsetScript
        {
            get { return this.sourceOffsetScript; }
            set { this.sourceOffsetScript = value; }
        }

        /// <summary>
        /// Stat values are descriptors, not numbers, yet their scripts are stored as text in the
        /// same way.
        /// </summary>
        public override IDescriptor SourceStat
        {
            get { return base.SourceStat; }
            set { base.SourceStat = value; this.sourceStatScript = null; }
        }

        public string SourceStatScript
        {
            get { return this.sourceStatScript; }
            set { this.sourceStatScript = value; }
        }

        public override IQualifiedDouble MonitorCoeff
        {
            get { return base.MonitorCoeff; }
            set { base.MonitorCoeff = value; this.monitorCoeffScript = null; }
        }

        public string MonitorCoeffScript
        {
            get { return this.monitorCoeffScript; }
            set { this.monitorCoeffScript = value; }
        }

        public override IQualifiedDouble MonitorOffset
        {
            get { return base.MonitorOffset; }
            set { base.MonitorOffset = value; this.monitorOffsetScript = null; }
        }

        public string MonitorOffsetScript
        {
            get { return this.monitorOffsetScript; }
            set { this.monitorOffsetScript = value; }
        }

        public override IDescriptor MonitorStat
        {
            get { return base.MonitorStat; }
            set { base.MonitorStat = value; this.monitorStatScript = null; }
        }

        public string MonitorStatScript
        {
            get { return this.monitorStatScript; }
            set { this.monitorStatScript = value; }
        }
        #endregion



        #region Implementation of ICloneable<WaitTimeScript> Members

        public override object Clone()
        {
            // Goes through the copy constructor, so scripts are copied along with the inherited
            // settings.
            return new WaitTimeScript( this );
        }

        #endregion


        #region Implementation of IScript Members

        /// <summary>
        /// No script is applied here, so Evaluate leaves every value and script unchanged.
        /// </summary>
        public void Evaluate(IScriptContext context)
        {
        }

        #endregion
    }
}
