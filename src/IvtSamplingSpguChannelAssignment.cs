/*
 * Binds a sampling channel to a pulse-generator unit that is held by a port script. The
 * constructor copies the port's descriptor and script into the base fields, and RecallUnit and
 * SyncPortScript copy them back and forth. Pack and Unpack write or read them under the
 * "Channel.Unit" parameter. A unit is held either as a parsed SpguDescriptor or, when parsing or
 * translation throws ArgumentException, as a raw script string that EvaluateUnitScript resolves
 * later. The offered units come from a replaceable SpguQuery delegate, which by default yields
 * only the current unit, and VPULSE is the single mode.
 */
namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix {
    using System;
    using Agilent.B1500.ObjectModels;
    using Agilent.B1500.DataModels;
    using Agilent.B1500.Scripting;
    using Agilent.B1500.Transport;
    using Agilent.B1500.Test.Methods;
    using Agilent.B1500.Test.Methods.ServiceInterface;
    using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
    using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
    using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;

    public class IvtSamplingSpguChannelAssignment : IvtSamplingChannelAssignment  {

        public override ChannelUnitPortSetup Port {
            get {
                return this.port;
            }
        }

        public SpguDescriptor SpguUnit {

            get {
                // A null field passes through the cast, but a descriptor of another type makes the
                // cast throw.
                return (SpguDescriptor)this.unit;
            }
            set {
                this.unit = value;
            }
        }

        public override IResourceDescriptorSet Units {
            get {
                return this.querySpgus(this.SpguUnit);
            }
        }

        /// <summary>
        /// The current-side name is always empty and the setter discards its value, so this channel
        /// carries no current data name.
        /// </summary>
        public override string IName {
            get {
                return string.Empty;
            }
            set {
            }
        }

        public override string VName {
            get {
                // With no explicit name, the unit's name is cached on first read and then kept
                // even if the unit changes later.
                if(this.vName.Length > 0) return this.vName;
                else return this.vName = this.SpguUnit.VName;
            }
            set {
                this.SetVName(value);
            }
        }

        public override IDescriptorSet Modes {
            get {
                return OpMode.Set;
            }
        }

        /// <summary>
        /// The null checks in the base-call arguments let a null port reach Throw.ForNull instead
        /// of failing while the arguments are built.
        /// </summary>
        public IvtSamplingSpguChannelAssignment(SpguPortScript port)
        : base(port == null ? null : port.SpguDscr,
               port == null ? string.Empty : port.SpguDscrScript,
               string.Empty,
               port == null ? string.Empty : port.SpguDscr.VName,
               OpMode.VPulse) {
            Throw.ForNull(port);
            this.port = port;
            this.querySpgus = new SpguQuery(Fallback);
        }

        protected IvtSamplingSpguChannelAssignment(IvtSamplingSpguChannelAssignment x)
        : base(x) {
            // Cloning the port keeps the copy from sharing it with the original. The unit is then
            // reloaded from the cloned port, and the query resets to Fallback, so a delegate given
            // to SetSpguQuery is not copied.
            this.port = (SpguPortScript)((VolatileObject)x.port).Clone();
            this.querySpgus = new SpguQuery(Fallback);
            this.unit = this.port.SpguDscr;
            this.unitScript = this.port.SpguDscrScript;
        }

        public override object Clone() {
            return new IvtSamplingSpguChannelAssignment(this);
        }

        public override void Verify() {
            // IName is always empty, so this throws only when VName is empty too, for example when
            // no name was set and the unit's name is empty.
            if(this.IName == this.VName)
                throw new DuplicateChannelDataNameException(this.IName);
        }

        public override void VerifyConsistency() {
        }

        public override void SymbolizeUnit() {
            // A pending script turns the unit into a virtual descriptor built from the current
            // unit; the name is then pushed onto that descriptor.
            if(this.unitScript != null)
                this.unit = SpguDescriptor.CreateVirtual(this.SpguUnit, this.unitScript);
            this.OverwriteUnitIvName();
        }

        public override void RecallUnit() {
            this.unit = this.port.SpguDscr;
            this.unitScript = this.port.SpguDscrScript;
        }

        public override void SyncPortScript() {
            this.port.SpguDscr = this.SpguUnit;
            this.port.SpguDscrScript = this.unitScript;
        }

        public override void Pack(IParameterPack package, int index) {
            Throw.ForNull(package);

            package.AddParameter(
                "Channel.Unit", index,
                this.port.SpguDscrScript == null
                ? ((object)this.port.SpguDscr).ToString()
                : this.port.SpguDscrScript);

            base.Pack(package, index);
        }

        public override IvtSamplingChannelAssignment Unpack(IParameterPack package, int index, IParameterTranslatorSet translators) {
            Throw.ForNull(package);

            Parameter parameter;

            if((parameter = package.Parameters["Channel.Unit", index]) != null) {
                string value = null;
                parameter.GetValue(ref value);
                try {
                    // A translator result that is not an SpguDescriptor becomes null through 'as';
                    // an ArgumentException instead keeps the text as a script and leaves the unit
                    // unchanged.
                    this.unit = translators.Unit.Translate(value) as SpguDescriptor;
                    this.unitScript = null;
                }
                catch(ArgumentException) {
                    this.unitScript = value;
                }
                // Only the descriptor is written to the port here; the port's script is left as it
                // was.
                this.port.SpguDscr = this.SpguUnit;
            }

            base.Unpack(package, index, translators);
            return this;
        }

        public void SetSpguQuery(SpguQuery unitQuery) {
            Throw.ForNull(unitQuery);
            this.querySpgus = unitQuery;
        }

        protected override ResourceDescriptor Verify(IResourceDescriptor value) {
            Throw.ForNull(value);

            // A value is accepted only if the query for the port's unit lists it, and the stored
            // set element is returned rather than the argument. With Fallback, only the port's own
            // descriptor passes.
            var options = this.querySpgus(this.port.SpguDscr);

            int index = options.IndexOf(value);
            if (index < 0)
                throw new ArgumentException();

            return options[index];
        }
       
        protected override void SetUnitScript(string value) {
            try {
                // Unlike ParseAsUnit, success goes through SetUnit and does not clear unitScript
                // here.
                this.SetUnit(SpguDescriptor.Parse(value));
            }
            catch(ArgumentException) {
                this.unitScript = value;
            }
        }

        protected override void OverwriteUnitIvName() {
            // An empty name leaves the unit's own name untouched.
            if(this.vName.Length > 0)
                this.SpguUnit.VName = this.vName;
        }


        protected override void ParseAsUnit(string value) {
            try {
                this.unit = SpguDescriptor.Parse(value);
                this.unitScript = null;
            }
            catch(ArgumentException) {
                this.unitScript = value;
            }
        }

        protected override IDescriptor ConvertModeStringToDescriptor(string mode)
        {
            return OpMode.FindInSet(mode);
        }

        protected override ResourceDescriptor EvaluateUnitScript(IScriptContext context)
        {
            try {
                var unit = context.EvaluateAsDescriptor(this.unitScript) as SpguDescriptor;
                // A script yielding another descriptor type and a script yielding no descriptor
                // both surface as the same SPGU-specific exception carrying the script text.
                if (unit == null)
                    throw new NonSpguDescriptorScriptException(this.unitScript);
                else
                    return unit;
            }
            catch (NonDescriptorScriptException) {
                throw new NonSpguDescriptorScriptException(this.unitScript);
            }
        }

        private void SetVName(string value) {
            // Null or blank input falls back to the unit's name; otherwise the trimmed text must
            // pass the label check before it is stored.
            if(value == null || (value = value.Trim()).Length == 0) {
                this.vName = this.SpguUnit.VName;
                return;
            }
            IdentifiableScriptObject.AssertLabelAsUserDefinedObject(value);
            this.vName = value;
        }

        private static SpguDescriptorSet Fallback(SpguDescriptor unit) {
            // Default query: a one-element set holding just the given unit.
            return new SpguDescriptorSet(new SpguDescriptor[] { unit });
        }

        private SpguPortScript port;
        private SpguQuery querySpgus;
        
        public class OpMode {
            public static readonly IDescriptor VPulse;
            public static readonly IDescriptorSet Set;
            static OpMode() {
                var set = new DescriptorSet();
                set.Add(VPulse = new Descriptor("VPULSE"));
                Set = set;
            }
            public static IDescriptor FindInSet(string value)
            {
                for (int i = 0; i < Set.Count; i++)
                {
                    // Matching is exact and case-sensitive: "VPULSE" returns VPulse, while
                    // "vpulse" finds nothing and null is returned.
                    if (Set[i].ToString() == value) return Set[i];
                }
                return null;
            }
        }

        public delegate SpguDescriptorSet SpguQuery(SpguDescriptor unit);
    }
}
