using System;

using Agilent.B1500.DataModels;
using Agilent.B1500.InterOpModels;
using Agilent.B1500.Scripting;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Transport;

using Interop = Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
	/// <summary>
	/// Represents the settings related to stop condition sampling.
	/// </summary>
	public class IvtSamplingStopConditionScript : AutoMarshalByRefObject, IIvtSamplingStopConditionScript, IScript, IPackable
	{
		///////////////////////////////////////////////////////////////////////
		#region Declarations
		private static readonly IQualifiedDouble[] typicalEnableDelay = new IQualifiedDouble[] 
		{
			new FullScaleQualifiedDouble( 0.1 ),
			new FullScaleQualifiedDouble( 0.2 ),
			new FullScaleQualifiedDouble( 0.5 ),
			new FullScaleQualifiedDouble( 1.0 ),
			new FullScaleQualifiedDouble( 2.0 ),
			new FullScaleQualifiedDouble( 5.0 ),
			new FullScaleQualifiedDouble( 10.0 )
		};

		private static readonly IQualifiedDouble[] typicalEventCounts = new IQualifiedDouble[] 
		{
			new FullScaleQualifiedDouble( 1.0 ),
			new FullScaleQualifiedDouble( 2.0 ),
			new FullScaleQualifiedDouble( 5.0 ),
			new FullScaleQualifiedDouble( 10.0 ),
			new FullScaleQualifiedDouble( 20.0 ),
			new FullScaleQualifiedDouble( 50.0 ),
			new FullScaleQualifiedDouble( 100.0 )
		};

		private bool enable = false;
		private string enableScript = null;
		private double enableDelay = 0.0;
		private string enableDelayScript = null;
		private string name = String.Empty;
		private string nameScript = null;
		private double threshold = 0.0;
		private string thresholdScript = null;
		private string eventName = String.Empty;
		private string eventNameScript = null;
		private int eventCount = 1;
		private string eventCountScript = null;

		private EventProviderSet eventProviders = null;

		private TryParseOperationMacroMethod tryParseOperationMacro = null;
		private NamesGettingMethod getNames = null;
		#endregion
		///////////////////////////////////////////////////////////////////////
		#region Constructors
		/// <summary>
		/// Creates a new instance of the class.
		/// </summary>
		public IvtSamplingStopConditionScript() : base()
		{
			eventProviders = new EventProviderSet();
			// Defaults to the first provider, which is "Val > Th", or empty when there are no
			// providers.
			eventName = (eventProviders.Descriptions.Count > 0) ? eventProviders.Descriptions[ 0 ].Name : String.Empty;

			// Until real delegates are set, no datum has a macro and the name list is empty, so
			// any name setting fails verification.
			tryParseOperationMacro = new TryParseOperationMacroMethod( Fallback );
			getNames = new NamesGettingMethod( Fallback );
		}

		/// <summary>
		/// Creates a copy of the specified instance of the class.
		/// </summary>
		/// <param name="x">an instance of the class</param>
		protected IvtSamplingStopConditionScript( IvtSamplingStopConditionScript x ) : base()
		{
			enable = x.enable;
			enableScript = x.enableScript;
			enableDelay = x.enableDelay;
			enableDelayScript = x.enableDelayScript;
			name = x.name;
			nameScript = x.nameScript;
			threshold = x.threshold;
			thresholdScript = x.thresholdScript;
			eventName = x.eventName;
			eventNameScript = x.eventNameScript;
			eventCount = x.eventCount;
			eventCountScript = x.eventCountScript;

			// Providers are not shared with the source; each copy builds its own set.
			eventProviders = new EventProviderSet();

			// The copy starts with fallback delegates; the parse and name getters must be set
			// again with SetParseOperationMacroTrier and SetNamesGetter.
			tryParseOperationMacro = new TryParseOperationMacroMethod( Fallback );
			getNames = new NamesGettingMethod( Fallback );
		}
		#endregion
		///////////////////////////////////////////////////////////////////////
		#region Accessors
		/// <summary>
		/// Gets the boolean value indicating whether this stop condition is enabled or not.
		/// Returns true if this stop condition is enabled, or false if disabled.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return GetEnabled();
			}
		}

		/// <summary>
		/// Gets or sets the enablement of this stop condition.
		/// </summary>
		public IDescriptor Enable
		{
			get 
			{
				return GetEnable();
			}
			set 
			{
				Throw.ForNull( value );
				SetEnable( value );
				enableScript = null;
			}
		}

		/// <summary>
		/// Gets or sets the script of enablement of this stop condition.
		/// </summary>
		public string EnableScript
		{
			get
			{
				return enableScript;
			}
			set
			{
				enableScript = value;
			}
		}

		/// <summary>
		/// Gets the Enablement settings that can be set with this object.
		/// </summary>
		public IDescriptorSet Enables
		{
			get
			{
				return EnableMode.Set;
			}
		}

		/// <summary>
		/// Gets or sets the settling time in second.
		/// </summary>
		public IQualifiedDouble EnableDelay
		{
			get 
			{
				return GetEnableDelay();
			}
			set 
			{
				Throw.ForNull( value );
				SetEnableDelay( value );
				enableDelayScript = null;
			}
		}

		/// <summary>
		/// Gets or sets the script of settling time in second.
		/// </summary>
		public string EnableDelayScript
		{
			get
			{
				return enableDelayScript;
			}
			set
			{
				enableDelayScript = value;
			}
		}

		/// <summary>
		/// Gets the enableDelay settings that can be set with this object.
		/// </summary>
		public IQualifiedDouble[] EnableDelays
		{
			get
			{
				return typicalEnableDelay;
			}
		}


		/// <summary>
		/// Gets or sets the name of the stop condition.
		/// </summary>
		public IDescriptor Name
		{
			get 
			{ 
				return GetName();
			}
			set 
			{
				Throw.ForNull( value );
				SetName( value );
				nameScript = null;
			}
		}

		/// <summary>
		/// Gets or sets the script of name of the stop condition.
		/// </summary>
		public string NameScript
		{
			get
			{
				return nameScript;
			}
			set
			{
				nameScript = value;
			}
		}

		/// <summary>
		/// Gets the name settings that can be set with this object for this stop condition.
		/// </summary>
		public IDescriptorSet Names
		{
			get
			{
				return getNames();
			}
		}

		/// <summary>
		/// Gets or sets the threshold value of the stop condition event.
		/// </summary>
		public IQualifiedDouble Threshold
		{
			get 
			{ 
				return GetThreshold();
			}
			set 
			{
				Throw.ForNull( value );
				SetThreshold( value );
				thresholdScript = null;
			}
		}

		/// <summary>
		/// Gets or sets the script of threshold value of the stop condition event.
		/// </summary>
		public string ThresholdScript
		{
			get
			{
				return thresholdScript;
			}
			set
			{
				thresholdScript = value;
			}
		}

		/// <summary>
		/// Gets the unit of the configured dependent datum.
		/// </summary>
		public PhysicalUnit Unit
		{
			get 
			{
				return GetUnit();
			}
		}

		/// <summary>
		/// Gets or sets the expression of the stop condition.
		/// </summary>
		public IDescriptor Event
		{
			get 
			{
				return GetEvent();
			}
			set 
			{
				Throw.ForNull( value );
				SetEvent( value );
				eventNameScript = null;
			}
		}

		/// <summary>
		/// Gets or sets the script of expression of the stop condition.
		/// </summary>
		public string EventScript
		{
			get
			{
				return eventNameScript;
			}
			set
			{
				eventNameScript = value;
			}
		}

		/// <summary>
		/// Gets the expression settings that can be set with this object.
		/// </summary>
		public IDescriptorSet Events
		{
			get
			{
				return eventProviders.Descriptions;
			}
		}

		/// <summary>
		/// Gets or sets the count of the specified event.
		/// </summary>
		public IQualifiedDouble EventCount
		{
			get 
			{
				return GetEventCount();
			}
			set 
			{
				Throw.ForNull( value );
				SetEventCount( value );
				eventCountScript = null;
			}
		}

		/// <summary>
		/// Gets or sets the script of count of the specified event.
		/// </summary>
		public string EventCountScript
		{
			get
			{
				return eventCountScript;
			}
			set
			{
				eventCountScript = value;
			}
		}

		/// <summary>
		/// Gets the evenCount settings that can be set with this object.
		/// </summary>
		public IQualifiedDouble[] EventCounts
		{
			get
			{
				return typicalEventCounts;
			}
		}
		#endregion
		///////////////////////////////////////////////////////////////////////
		#region Methods
		/// <summary>
		/// Sets the specified object to the item that this IvtSamplingStopConditionScript object uses to acquire stop condition parsing expression setups.
		/// </summary>
		/// <param name="method">the specified object</param>
		/// <exception cref="ArgumentNullException">The specified object is null.</exception>
		public void SetParseOperationMacroTrier( TryParseOperationMacroMethod method )
		{
			Throw.ForNull( method );
			tryParseOperationMacro = method;
		}

		/// <summary>
		/// Sets the specified object to the item that this IvtSamplingStopConditionScript object uses to acquire the names of the data available for stop condition.
		/// </summary>
		/// <param name="method">the specified object</param>
		/// <exception cref="ArgumentNullException">The specified object is null.</exception>
		public void SetNamesGetter( NamesGettingMethod method )
		{
			Throw.ForNull( method );
			getNames = method;
		}
		#endregion
		///////////////////////////////////////////////////////////////////////
		#region IIvtSamplingStopCondition
		/// <summary>
		/// Creates the stop condition for the specified sampling setup.
		/// </summary>
		public IStopCondition Create( Interop.SmuSamplingSetup setup )
		{
			// A disabled condition yields a stop condition that never fires, so sampling runs to
			// its normal end.
			if ( !enable )
			{
				return new FalseStopCondition();
			}

			// The outer group first waits for the number of samples covered by the enable delay,
			// then the inner condition; a NaN reading of the monitored datum also ends the run, as
			// does the compare event reaching the required count.
			StopConditionGroup top = new StopConditionGroup( new EventStopCondition( setup.GetSampleCount( GetEnableDelay() ) ) );
			StopConditionGroup group = new StopConditionGroup( eventProviders[ GetEvent() ].Create( this ) );
			group.Add( new EventStopCondition( ClipEventCount( GetEventCount().Value ) ) );
			top.Add( new OrStopCondition( new NanStopCondition( GetName() ), group ) );

			return top;
		}
		#endregion
		///////////////////////////////////////////////////////////////////////
		#region ICloneable
		/// <summary>
		/// Creates a copy of this object.
		/// </summary>
		public object Clone()
		{
			return new IvtSamplingStopConditionScript( this );
		}
		#endregion
		///////////////////////////////////////////////////////////////////////
		#region IScript
		/// <summary>
		/// Adds the monitored datum of this stop condition to the specified collection.
		/// </summary>
		public void CollectData( DatumDescriptorSet collection )
		{
			// Nothing is collected while disabled or while no name is set; a name script counts by
			// the name that its last evaluation gave.
			if ( !enable || name == String.Empty )
			{
				return;
			}
			// The null check comes after the early return, so a null collection is accepted when
			// there is nothing to add.
			Throw.ForNull( collection );

			// A name not present in the current name list adds nothing.
			DatumDescriptor datum = DescriptorFinder.Find( name, getNames() ) as DatumDescriptor;
			if ( datum != null && !collection.Contains( datum ) )
			{
				collection.Add( datum );
			}
		}

		/// <summary>
		/// Evaluates the scripts of this stop condition in the specified context.
		/// </summary>
		public void Evaluate( IScriptContext context )
		{
			// Uses the script-aware check, because the enable field alone may still read false
			// before its script is evaluated.
			if ( !GetEnabled() )
			{
				return;
			}
			Throw.ForNull( context );

			// The order matters: the enable and name scripts must settle the monitored datum
			// before Inspect verifies it and TryParseMonitoringData reads it through CollectData.
			EvaluateEnableScript( context );
			if ( !enable )
			{
				return;
			}
			EvaluateEnableDelayScript( context );
			// A name script that is already a valid datum name is taken literally and cleared, so
			// it is never evaluated as an expression.
			TryResolveNameScript();
			EvaluateNameScript( context );
			EvaluateThresholdScript( context );
			EvaluateEventScript( context );
			EvaluateEventCountScript( context );
			Inspect();
			TryParseMonitoringData();
		}
		#endregion
		///////////////////////////////////////////////////////////////////////
		#region IPackable
		/// <summary>
		/// Stores the settings of this stop condition into the specified package.
		/// </summary>
		public void Pack( IParameterPack package )
		{
			Throw.ForNull( package );

			// Each setting is stored either as its script text or as its value under the same key;
			// Unpack tells them apart by trying to read a string first.
			if ( EnableScript != null )
			{
				package.AddParameter( "Measurement.Sampling.StopCondition.Enabled", 0, EnableScript );
			}
			else
			{
				package.AddParameter( "Measurement.Sampling.StopCondition.Enabled", 0, Enabled );
			}

			if ( EnableDelayScript != null )
			{
				package.AddParameter( "Measurement.Sampling.StopCondition.EnableDelay", 0, EnableDelayScript );
			}
			else
			{
				package.AddParameter( "Measurement.Sampling.StopCondition.EnableDelay", 0, EnableDelay.Value );
			}

			if ( NameScript != null )
			{
				package.AddParameter( "Measurement.Sampling.StopCondition.Name", 0, NameScript );
			}
			else
			{
				package.AddParameter( "Measurement.Sampling.StopCondition.Name", 0, Name.Name );
			}

			if ( ThresholdScript != null )
			{
				package.AddParameter( "Measurement.Sampling.StopCondition.Threshold", 0, ThresholdScript );
			}
			else
			{
				package.AddParameter( "Measurement.Sampling.StopCondition.Threshold", 0, Threshold.Value );
			}

			if ( EventScript != null )
			{
				package.AddParameter( "Measurement.Sampling.StopCondition.Event", 0, EventScript );
			}
			else
			{
				package.AddParameter( "Measurement.Sampling.StopCondition.Event", 0, Event.Name );
			}

			if ( EventCountScript != null )
			{
				package.AddParameter( "Measurement.Sampling.StopCondition.EventCount", 0, EventCountScript );
			}
			else
			{
				package.AddParameter( "Measurement.Sampling.StopCondition.EventCount", 0, ClipEventCount( EventCount.Value ) );
			}
		}

		/// <summary>
		/// Restores the settings of this stop condition from the specified package.
		/// </summary>
		public void Unpack( IParameterPack package )
		{
			Throw.ForNull( package );

			Parameter scrEnable = package.Parameters[ "Measurement.Sampling.StopCondition.Enabled" ];
			if ( scrEnable != null )
			{
				String src = null;
				scrEnable.GetValue( ref src );
				if ( src != null )
				{
					EnableScript = src;
				}
				else
				{
					bool val = Enabled;
					scrEnable.GetValue( ref val );
					Enable = EnableMode.Convert( val );
				}
			}

			Parameter scrEnableDelay1 = package.Parameters[ "Measurement.Sampling.StopCondition.EnableDelay" ];
			if ( scrEnableDelay1 != null )
			{
				String src = null;
				scrEnableDelay1.GetValue( ref src );
				if ( src != null )
				{
					EnableDelayScript = src;
				}
				else
				{
					double val = EnableDelay.Value;
					scrEnableDelay1.GetValue( ref val );
					EnableDelay = new FullScaleQualifiedDouble( val );
				}
			}

			Parameter scrName = package.Parameters[ "Measurement.Sampling.StopCondition.Name" ];
			if ( scrName != null )
			{
				// Names and events are written as plain strings in both cases, so a value is tried
				// as a literal option first and kept as a script only when it is not a valid
				// option.
				String src = Name.Name;
				scrName.GetValue( ref src );
				try
				{
					Name = new DatumDescriptor( src );
				}
				catch ( IvtSamplingStopConditionNameOutOfOptionsException )
				{
					NameScript = src;
				}
			}

			Parameter scrThreshold = package.Parameters[ "Measurement.Sampling.StopCondition.Threshold" ];
			if ( scrThreshold != null )
			{
				String src = null;
				scrThreshold.GetValue( ref src );
				if ( src != null )
				{
					ThresholdScript = src;
				}
				else
				{
					double val = Threshold.Value;
					scrThreshold.GetValue( ref val );
					Threshold = new FullScaleQualifiedDouble( val );
				}
			}

			Parameter scrEvent = package.Parameters[ "Measurement.Sampling.StopCondition.Event" ];
			if ( scrEvent != null )
			{
				String src = Event.Name;
				scrEvent.GetValue( ref src );
				try
				{
					Event = new Descriptor( src );
				}
				catch ( IvtSamplingStopConditionEventOutOfOptionsException )
				{
					EventScript = src;
				}
			}

			Parameter scrEventCount = package.Parameters[ "Measurement.Sampling.StopCondition.EventCount" ];
			if ( scrEventCount != null )
			{
				String src = null;
				scrEventCount.GetValue( ref src );
				if ( src != null )
				{
					EventCountScript = src;
				}
				else
				{
					// The current count is the default, so it is kept if the parameter cannot be
					// read as an int.
					int val = ClipEventCount( EventCount.Value );
					scrEventCount.GetValue( ref val );
					EventCount = new FullScaleQualifiedDouble( val );
				}
			}
		}
		#endregion
		///////////////////////////////////////////////////////////////////////
		#region Utility
		private bool GetEnabled()
		{
			// While an enable script is pending, the condition counts as enabled so that Evaluate
			// still runs the scripts; the script decides the final state.
			return ( enableScript != null ) ? true : enable;
		}

		private IDescriptor GetEnable()
		{
			return EnableMode.Convert( enable );
		}

		private void SetEnable( IDescriptor value )
		{
			try
			{
				enable = EnableMode.Convert( value );
			}
			catch ( ArgumentException )
			{
				var source = value;
				var options = EnableMode.Set;
				throw new IvtSamplingStopConditionEnableModeOutOfOptionsException( source, options );
			}
		}

		private IQualifiedDouble GetEnableDelay()
		{
			return CreateEnableDelay( enableDelay );
		}

		private void SetEnableDelay( IQualifiedDouble value )
		{
			enableDelay = CreateEnableDelay( value.Value ).Value;
		}

		private IDatumDescriptor GetName()
		{
			DatumDescriptor desc = DescriptorFinder.Find( name,  getNames() ) as DatumDescriptor;
			// A name missing from the list still yields a descriptor, so Create can build
			// conditions before the list is available.
			return ( desc != null ) ? desc : new DatumDescriptor( name );
		}

		private void SetName( IDescriptor value )
		{
			name = VerifyName( value.Name );
		}

		private IQualifiedDouble GetThreshold()
		{
			return CreateThreshold( threshold );
		}

		private void SetThreshold( IQualifiedDouble value )
		{
			threshold = CreateThreshold( value.Value ).Value;
		}

		private PhysicalUnit GetUnit()
		{
			// While the name is a script, the unit is unknown.
			if ( nameScript != null )
			{
				return PhysicalUnit.None;
			}

			DatumDescriptor desc = DescriptorFinder.Find( name,  getNames() ) as DatumDescriptor;
			return ( desc != null ) ? desc.Unit : PhysicalUnit.None;
		}

		private IDescriptor GetEvent()
		{
			return new Descriptor( eventName );
		}

		private void SetEvent( IDescriptor value )
		{
			eventName = VerifyEvent( value.Name );
		}

		private IQualifiedDouble GetEventCount()
		{
			return CreateEventCount( eventCount );
		}

		private void SetEventCount( IQualifiedDouble value )
		{
			eventCount = ClipEventCount( value.Value );
		}

		private void EvaluateEnableScript( IScriptContext context )
		{
			if ( enableScript == null )
			{
				return;
			}

			try
			{
				String value = context.EvaluateAsString( enableScript );
				SetEnable( DescriptorResolver.Resolve( value, EnableMode.Set ) );
			}
			catch ( NonStringScriptException )
			{
				throw;
			}
			catch ( UnresolvedDescriptorException e )
			{
				var source = e.Value;
				var options = EnableMode.Set;
				throw new IvtSamplingStopConditionEnableModeOutOfOptionsException( source, options );
			}
		}

		private void EvaluateEnableDelayScript( IScriptContext context )
		{
			if ( enableDelayScript == null )
			{
				return;
			}

			try
			{
				SetEnableDelay( context.EvaluateAsNumeric( enableDelayScript ) );
			}
			catch ( NonNumericScriptException )
			{
				throw;
			}
		}

		private void TryResolveNameScript()
		{
			if ( nameScript == null )
			{
				return;
			}

			try
			{
				SetName( DescriptorResolver.Resolve( nameScript, getNames() ) );
				nameScript = null;
			}
			catch ( UnresolvedDescriptorException )
			{
			}
		}

		private void EvaluateNameScript( IScriptContext context )
		{
			if ( nameScript == null )
			{
				return;
			}

			try
			{
				String value = context.EvaluateAsString( nameScript );
				SetName( DescriptorResolver.Resolve( value, getNames() ) );
			}
			catch ( NonStringScriptException )
			{
				throw;
			}
			catch ( UnresolvedDescriptorException e )
			{
				var source = e.Value;
				var options = getNames();
				throw new IvtSamplingStopConditionNameOutOfOptionsException( source, options );
			}
		}

		private void EvaluateThresholdScript( IScriptContext context )
		{
			if ( thresholdScript == null )
			{
				return;
			}

			try
			{
				SetThreshold( context.EvaluateAsNumeric( thresholdScript ) );
			}
			catch ( NonNumericScriptException )
			{
				throw;
			}
		}

		private void EvaluateEventScript( IScriptContext context )
		{
			if ( eventNameScript == null )
			{
				return;
			}

			try
			{
				String value = context.EvaluateAsString( eventNameScript );
				SetEvent( DescriptorResolver.Resolve( value, eventProviders.Descriptions ) );
			}
			catch ( NonStringScriptException )
			{
				throw;
			}
			catch ( UnresolvedDescriptorException e )
			{
				var source = e.Value;
				var options = eventProviders.Descriptions;
				throw new IvtSamplingStopConditionEventOutOfOptionsException( source, options );
			}
		}

		private void EvaluateEventCountScript( IScriptContext context )
		{
			if ( eventCountScript == null )
			{
				return;
			}

			try
			{
				SetEventCount( context.EvaluateAsNumeric( eventCountScript ) );
			}
			catch ( NonNumericScriptException )
			{
				throw;
			}
		}

		private String VerifyName( String value )
		{
			DatumDescriptorSet names = getNames();
			if ( DescriptorFinder.Find( value, names ) == null )
			{
				throw new IvtSamplingStopConditionNameOutOfOptionsException( value, names );
			}

			return value;
		}

		private String VerifyEvent( String value )
		{
			Descriptor matcher = new Descriptor( value );
			if ( !eventProviders.Descriptions.Contains( matcher ) )
			{
				throw new IvtSamplingStopConditionEventOutOfOptionsException( value, eventProviders.Descriptions );
			}
			return value;
		}

		/// <summary>
		/// Runs every stored value back through its getter and verifier, so an unsupported name or
		/// event throws here and the delay and count are normalised.
		/// </summary>
		private void Inspect()
		{
			try
			{
				enable = EnableMode.Convert( GetEnable() );
			}
			catch ( IvtSamplingStopConditionEnableModeOutOfOptionsException )
			{
				throw;
			}

			enableDelay = GetEnableDelay().Value;

			name = GetName().Name;
			// Throws IvtSamplingStopConditionNameOutOfOptionsException when the name is not among
			// the names from the getter, including the empty default.
			VerifyName( name );

			threshold = GetThreshold().Value;

			eventName = GetEvent().Name;
			VerifyEvent( eventName );

			eventCount = ClipEventCount( GetEventCount().Value );
		}

		private void TryParseMonitoringData()
		{
			DatumDescriptorSet datums = new DatumDescriptorSet();
			CollectData( datums );

			// Each monitored datum with an operation macro must have a known rank and must
			// evaluate to a numeric or vector result; otherwise evaluation fails.
			for ( int i = 0; i < datums.Count; ++i )
			{
				Expression set = tryParseOperationMacro( datums[ i ] );
				if ( set != null )
				{
					try
					{
						// Reading the property is enough; the getter throws UnknownRankException
						// for an unusable function.
						_ = set.Rank;
					}
					catch ( UnknownRankException )
					{
						throw new InvalidFunctionOfIvtSamplingStopConditionException();
					}

					Type type = set.GetTypedEvaluationType();
					if ( type != typeof( NumericType ) && type != typeof( VectorDataType ) )
					{
						throw new NonNumericScriptException( set.ToString() );
					}
				}				
			}
		}

		private static IQualifiedDouble CreateThreshold( double value )
		{
			return new FullScaleQualifiedDouble( value );
		}

		private static IQualifiedDouble CreateEventCount( double value )
		{
			return new FullScaleQualifiedDouble( (double)ClipEventCount( value ) );
		}

		/// <summary>
		/// The delay is stored as a magnitude, so -0.5 becomes 0.5.
		/// </summary>
		private static IQualifiedDouble CreateEnableDelay( double value )
		{
			return new FullScaleQualifiedDouble( Math.Abs( value ) );
		}

		/// <summary>
		/// Rounds the magnitude to an integer and never returns less than 1. For example, -2.6
		/// gives 3 and 0.2 gives 1. A value too large for Int32, or NaN, makes the conversion
		/// throw, and the count then stays Int32.MaxValue.
		/// </summary>
		private static int ClipEventCount( double value )
		{
			// Kept when Convert.ToInt32 throws, so an overflowing value saturates instead of
			// failing.
			int count = Int32.MaxValue;
			try
			{
				count = Convert.ToInt32( Math.Round( Math.Abs( value ) ) );
			}
			catch
			{}

			return ( count < 1) ? 1 : count;
		}

		private static Expression Fallback( IDatumDescriptor datum )
		{
			return null;
		}

		private static DatumDescriptorSet Fallback()
		{
			return new DatumDescriptorSet();
		}

		private static double ResolutionGettingFallback()
		{
			return 0.0;
		}


		/// <summary>
		/// Represents the set of parameters of IvtSamplingStopConditionScript concerning enable.
		/// </summary>
		public class EnableMode
		{
			/// <summary>Represents enable.</summary>
			public static readonly IDescriptor Enable;
			/// <summary>Represents disable.</summary>
			public static readonly IDescriptor Disable;

			/// <summary>Gets the collection of all enable settings.</summary>
			public static readonly IDescriptorSet Set;

			static EnableMode()
			{
				DescriptorSet set = new DescriptorSet();
				set.Add( Enable= new Descriptor( "ENABLE" ) );
				set.Add( Disable = new Descriptor( "DISABLE" ) );
				Set = set;
			}

			/// <summary>
			/// Converts the specified descriptor into its corresponding value of boolean. Returns 'true' for Enable and 'false' for Disable.
			/// </summary>
			/// <param name="value">the specified descriptor</param>
			/// <returns>a boolean value if value matches this collection.</returns>
			/// <exception cref="ArgumentException">value does not match this collection.</exception>
			public static bool Convert( IDescriptor value )
			{
				if ( Enable.Equals( value ) )
				{
					return true;
				}
				if ( Disable.Equals( value ) )
				{
					return false;
				}
				// Anything other than the two known descriptors is rejected; SetEnable turns this
				// into the out-of-options exception.
				throw new ArgumentException();
			}

			/// <summary>
			/// Converts the specified value of boolean into its corresponding descriptor. Returns 'Enable' for true and 'Disable' for false.
			/// </summary>
			/// <param name="value">a boolean value</param>
			/// <returns>a descriptor that represents the specification in this collection.</returns>
			public static IDescriptor Convert( bool value )
			{
				return ( value ) ? Enable : Disable;
			}
		}


		///////////////////////////////////////////////////////////////////////
		private class EventProviderSet
		{
			private DescriptorSet descriptions = null;
			/// <summary>
			/// The order of this array sets the order of Events and the default event.
			/// </summary>
			private EventProvider[] providers = new EventProvider[]
			{
				new DatumGreaterStopConditionEventProvider(),
				new DatumLessStopConditionEventProvider(),
				new DatumAbsoluteGreaterStopConditionEventProvider(),
				new DatumAbsoluteLessStopConditionEventProvider(),
			};

			internal EventProviderSet() : base()
			{
				descriptions = new DescriptorSet();
				foreach ( EventProvider p in providers )
				{
					descriptions.Add( p.Description );
				}
			}

			/// <summary>
			/// Throws ArgumentException for a description that matches no provider, so the event
			/// must be verified before Create looks it up.
			/// </summary>
			internal EventProvider this[ IDescriptor description ]
			{
				get
				{
					foreach ( EventProvider p in providers )
					{
						if ( p.Description.Equals( description ) )
						{
							return p;
						}
					}
					throw new ArgumentException( description.Name );
				}
			}

			internal IDescriptorSet Descriptions
			{
				get
				{
					return descriptions;
				}
			}
		}


		private abstract class EventProvider
		{
			protected IDescriptor description = null;

			internal IDescriptor Description
			{
				get
				{
					return description;
				}
			}

			internal abstract IStopCondition Create( IvtSamplingStopConditionScript script );
		}


		private class DatumLessStopConditionEventProvider : EventProvider
		{
			internal DatumLessStopConditionEventProvider() : base()
			{
				description = new Descriptor( "Val < Th" );
			}
			internal override IStopCondition Create( IvtSamplingStopConditionScript script )
			{
				return DatumStopCondition.CreateDatumLessStopCondition( script.GetName(), script.Threshold );
			}
		}


		private class DatumGreaterStopConditionEventProvider : EventProvider
		{
			internal DatumGreaterStopConditionEventProvider() : base()
			{
				description = new Descriptor( "Val > Th" );
			}
			internal override IStopCondition Create( IvtSamplingStopConditionScript script )
			{
				return DatumStopCondition.CreateDatumGreaterStopCondition( script.GetName(), script.Threshold );
			}
		}


		private class DatumAbsoluteLessStopConditionEventProvider : EventProvider
		{
			internal DatumAbsoluteLessStopConditionEventProvider() : base()
			{
				description = new Descriptor( "|Val| < |Th|" );
			}
			internal override IStopCondition Create( IvtSamplingStopConditionScript script )
			{
				return DatumStopCondition.CreateDatumAbsoluteLessStopCondition( script.GetName(), script.Threshold );
			}
		}


		private class DatumAbsoluteGreaterStopConditionEventProvider : EventProvider
		{
			internal DatumAbsoluteGreaterStopConditionEventProvider() : base()
			{
				description = new Descriptor( "|Val| > |Th|" );
			}
			internal override IStopCondition Create( IvtSamplingStopConditionScript script )
			{
				return DatumStopCondition.CreateDatumAbsoluteGreaterStopCondition( script.GetName(), script.Threshold );
			}
		}


		/// <summary>
		/// Represents the method to parse the operation macro of a monitoring datum.
		/// </summary>
		/// <param name="datum">a monitoring datum</param>
		/// <returns>an Expression object parsed from the specified monitoring datum, or null</returns>
		public delegate Expression TryParseOperationMacroMethod( IDatumDescriptor datum );

		/// <summary>
		/// Represents the method to collect monitoring data.
		/// </summary>
		/// <returns>a collection of monitoring data</returns>
		public delegate DatumDescriptorSet NamesGettingMethod();
		#endregion
	}
}
