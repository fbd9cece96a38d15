using System;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    /// <summary>
    /// Specifies the optional data symbols of a bias sweep.
    /// </summary>
    public class OptionalDataSymbolDefinition: OptionalDataSymbolDefinitionBase
    {
        /// <summary>
        /// Constructs and initializes a new instance with no bindings.
        /// </summary>
        public OptionalDataSymbolDefinition(): this(null, null)
        {
        }
        
        /// <summary>
        /// Constructs and initializes a new instance with given bindings.
        /// </summary>
        /// <param name="sweep">Swept source setup.</param>
        /// <param name="monitor">Harvest monitor setup.</param>
        public OptionalDataSymbolDefinition(IvSweepSourceSetup sweep, IvSweepMonitorSetup monitor): base(sweep == null ? string.Empty : sweep.IndexName, monitor == null ? string.Empty : monitor.TimeStampName)
        {
            // Both bindings may be null; the base then starts from empty symbol names and the
            // SetUp methods do nothing.
            this.sweep = sweep;
            this.monitor = monitor;
        }
        
        /// <summary>
        /// Copy-constructs a symbol-definition setup.
        /// </summary>
        /// <param name="x">A non-<c>null</c> setup.</param>
        protected OptionalDataSymbolDefinition(OptionalDataSymbolDefinition x): base(x)
        {
            // A copy is left unbound, so changing its symbols cannot rename the original's sweep
            // or monitor; call Associate to bind it.
            sweep = null;
            monitor = null;
        }
        
        /// <summary>
        /// Gets whether or not the timestamp output is supported by the instrument
        /// </summary>
        public override bool TimeStampCapable
        {
            get
            {
                // This reads the global configuration, not the bound setups, so it answers the
                // same whether or not this instance is bound.
                return Setup.GlobalContext.Configuration.MainFrame.TimeStampCapable; 
            }
        }
        
        /// <summary>
        /// Copies this optional data symbol definition.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public override object Clone()
        {
            return new OptionalDataSymbolDefinition(this);
        }
        
        /// <summary>
        /// Binds this optional data symbol definition to a swept source setup and to a harvest monitor setup.
        /// </summary>
        /// <param name="sweep">A non-<c>null</c> swept source setup.</param>
        /// <param name="monitor">A non-<c>null</c> harvest monitor setup.</param>
        public void Associate(IvSweepSourceSetup sweep, IvSweepMonitorSetup monitor)
        {
            this.sweep = sweep;
            this.monitor = monitor;
            // On rebinding, the symbols held here are pushed onto the new setups, replacing the
            // names they had.
            SetUpIndexDataSymbol(indexDataSymbol);
            SetUpTimeStampSymbol(timeStampSymbol);
        }
        
        /// <summary>
        /// Sets up an índex data symbol.
        /// </summary>
        /// <param name="value">A valid data symbol.</param>
        /// <exception cref="FormatException">If <paramref name="value"/> is not a valid data symbol format.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="value"/> is <c>null</c>.</exception>
        protected override void SetUpIndexDataSymbol(string value)
        {
            // While unbound, the symbol is only kept in this definition and is applied later by
            // Associate.
            if(sweep != null)
            {
                sweep.IndexName = value;
            }
        }
        
        /// <summary>
        /// Sets up a time-stamp data symbol.
        /// </summary>
        /// <param name="value">A valid data symbol.</param>
        /// <exception cref="FormatException">If <paramref name="value"/> is not a valid data symbol format.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="value"/> is <c>null</c>.</exception>
        protected override void SetUpTimeStampSymbol(string value)
        {
            if(monitor != null)
            {
                monitor.TimeStampName = value;
            }
        }
        
        private IvSweepSourceSetup sweep;
        private IvSweepMonitorSetup monitor;        
    }
}
