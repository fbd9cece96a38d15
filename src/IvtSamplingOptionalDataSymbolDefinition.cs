using System;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    /// <summary>
    /// Specifies the optional data symbols of an I/V-t sampling.
    /// </summary>
    public class IvtSamplingOptionalDataSymbolDefinition: OptionalDataSymbolDefinitionBase
    {
        /// <summary>
        /// Constructs and initializes a new instance with no bindings.
        /// </summary>
        public IvtSamplingOptionalDataSymbolDefinition(): this(null, null)
        {
        }
        
        /// <summary>
        /// Constructs and initializes a new instance with given bindings.
        /// </summary>
        /// <param name="sampling">Sampling setup.</param>
        /// <param name="monitor">Harvest monitor setup.</param>
        public IvtSamplingOptionalDataSymbolDefinition(SmuSamplingSetup sampling, IvtSamplingMonitorSetup monitor): base(sampling == null ? string.Empty : sampling.IndexName, monitor == null ? string.Empty : monitor.TimeStampName)
        {
            // Both bindings may be null; the base then starts from empty symbol names and the
            // SetUp methods do nothing.
            this.sampling = sampling;
            this.monitor = monitor;
        }
        
        /// <summary>
        /// Copy-constructs a symbol-definition setup.
        /// </summary>
        /// <param name="x">A non-<c>null</c> setup.</param>
        protected IvtSamplingOptionalDataSymbolDefinition(IvtSamplingOptionalDataSymbolDefinition x): base(x)
        {
            // A copy is left unbound, so changing its symbols cannot rename the original's
            // sampling or monitor; call Associate to bind it.
            sampling = null;
            monitor = null;
        }
        
        /// <summary>
        /// Copies this optional data symbol definition.
        /// </summary>
        /// <returns>A deep copy of this instance.</returns>
        public override object Clone()
        {
            return new IvtSamplingOptionalDataSymbolDefinition(this);
        }
        
        /// <summary>
        /// Binds this optional data symbol definition to a sampling setup and to a harvest monitor setup.
        /// </summary>
        /// <param name="sampling">A non-<c>null</c> sampling setup.</param>
        /// <param name="monitor">A non-<c>null</c> harvest monitor setup.</param>
        public void Associate(SmuSamplingSetup sampling, IvtSamplingMonitorSetup monitor)
        {
            this.sampling = sampling;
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
            if(sampling != null)
            {
                sampling.IndexName = value;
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
        
        private SmuSamplingSetup sampling;
        private IvtSamplingMonitorSetup monitor;
    }
}
