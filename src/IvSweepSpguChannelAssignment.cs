/*
 * Binds one SPGU port to an IV sweep channel using the same unit, script and port handling as the
 * SMU assignment, reduced to what a pulse generator uses. There is one mode, VPULSE, no output
 * functions and no current data name, so only the voltage name is kept. Units come from a
 * replaceable query delegate that starts as Fallback. RecallUnit and SyncPortScript copy unit and
 * script between this object and the port in opposite directions. Pack and Unpack handle the unit
 * and the base fields but no function parameter.
 */
namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    using System;

    using Drawing = System.Drawing.Color;

    using Agilent.B1500.InterOpModels;
    using Agilent.B1500.Scripting;
    using Agilent.B1500.Transport;
    using Agilent.B1500.ObjectModels;
    using Agilent.B1500.DataModels;

    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
    using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
    using Agilent.B1500.Instrumentation.Models.ValraNix.Intrinsics;
    using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
    using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
    using Agilent.B1500.Test.Methods.ServiceInterface;
    using Agilent.B1500.Instrumentation.Models.Spa.Primitives;

    public class IvSweepSpguChannelAssignment :
        IvSweepChannelAssignment,
        IIvSweepSpguChannelAssignment
    {
        public delegate SpguDescriptorSet SpguQuery(SpguDescriptor unit);

        /// <summary>
        /// VPULSE is the only mode, so Set has one entry and FindInSet returns null for any other
        /// name.
        /// </summary>
        public class OpMode
        {
            public static readonly IDescriptor VPulse;                                   //0

            public static readonly IDescriptorSet Set;

            static OpMode()
            {
                DescriptorSet set = new DescriptorSet();
                set.Add(VPulse = new Descriptor("VPULSE"));
                Set = set;
            }

            public static IDescriptor FindInSet(string value)
            {
                for (int i = 0; i < Set.Count; i++)
                {
                    if (Set[i].ToString() == value) return Set[i];
                }

                return null;
            }
        }

        private SpguPortScript port;

        /// <summary>
        /// Never null, because it starts as Fallback and SetSpguQuery rejects null.
        /// </summary>
        private SpguQuery querySpgus;

        /// <summary>
        /// The current data name is passed as empty because this channel has only a voltage name,
        /// and the mode starts as VPulse.
        /// </summary>
        public IvSweepSpguChannelAssignment(SpguPortScript port)
            : base
            (
              port == null ? null : port.SpguDscr,
              port == null ? string.Empty : port.SpguDscrScript,
              string.Empty,
              port == null ? string.Empty : port.SpguDscr.VName,
              OpMode.VPulse
            )
        {
            Throw.ForNull(port);
            
            this.port = port;

            querySpgus = Fallback;
        }

        /// <summary>
        /// Clones the port, resets the query to Fallback and re-reads unit and script from the
        /// clone, so a copy shares neither the port nor the delegate.
        /// </summary>
        protected IvSweepSpguChannelAssignment(IvSweepSpguChannelAssignment x)
            : base(x)
        {
            port = (SpguPortScript)x.port.Clone();
            querySpgus = Fallback;

            unit = port.SpguDscr;
            unitScript = port.SpguDscrScript;
        }

        public override ChannelUnitPortSetup Port
        {
            get { return port; }
        }

        public SpguDescriptor SpguUnit
        {
            get { return (SpguDescriptor)unit; }
            set { unit = value; }
        }

        public override IResourceDescriptorSet Units
        {
            get { return querySpgus(SpguUnit); }
        }

        /// <summary>
        /// Always empty, and assignments are ignored.
        /// </summary>
        public override string IName
        {
            get { return string.Empty; }
            set { }
        }

        public override string VName
        {
            // An empty stored name is filled from the descriptor's VName on first read.
            get { return vName.Length > 0 ? vName : vName = SpguUnit.VName; }
            set { SetVName(value); }
        }

        public override IDescriptorSet Modes
        {
            get { return OpMode.Set; }
        }

        public override IDescriptor Function
        {
            // Each read returns a new empty descriptor and setting does nothing; Functions is
            // likewise an empty set.
            get { return new Descriptor(); }
            set { }
        }

        public override IDescriptorSet Functions
        {
            get { return new DescriptorSet(); }
        }

        public override object Clone()
        {
            return new IvSweepSpguChannelAssignment(this);
        }

        public override void Verify()
        {
            // IName is always empty, so this throws only when VName is empty, which happens when
            // both the stored name and the descriptor's VName are empty.
            if (IName == VName) throw new DuplicateChannelDataNameException(IName);
        }

        /// <summary>
        /// There are no qualifier rules to check for this unit type.
        /// </summary>
        public override void VerifyConsistency() { }

        public override void SymbolizeUnit()
        {
            // A scripted unit becomes a virtual descriptor built from the current unit and the
            // script before the custom voltage name is applied.
            if (unitScript != null) unit = SpguDescriptor.CreateVirtual(SpguUnit, unitScript);

            OverwriteUnitIvName();
        }

        public override void RecallUnit()
        {
            unit = port.SpguDscr;
            unitScript = port.SpguDscrScript;
        }

        public override void SyncPortScript()
        {
            port.SpguDscr = SpguUnit;
            port.SpguDscrScript = unitScript;
        }

        /// <summary>
        /// Writes only the unit, taken from the port, and the base fields; no function parameter is
        /// written.
        /// </summary>
        public override void Pack(IParameterPack package, int index)
        {
            Throw.ForNull(package);

            package.AddParameter
                (
                    "Channel.Unit", index,
                    port.SpguDscrScript == null
                        ? port.SpguDscr.ToString() :
                          port.SpguDscrScript
                );

            base.Pack(package, index);
        }

        /// <summary>
        /// Translation failure keeps the text as a script and the old unit, and a non-SPGU result
        /// becomes null through the as cast; the port's descriptor is updated in both cases.
        /// </summary>
        public override IvSweepChannelAssignment Unpack(IParameterPack package, int index, IParameterTranslatorSet translators)
        {
            Throw.ForNull(package);

            Parameter unitParameter = package.Parameters["Channel.Unit", index];

            if (unitParameter != null)
            {
                string unitString = null;
                unitParameter.GetValue(ref unitString);

                try
                {
                    unit = translators.Unit.Translate(unitString) as SpguDescriptor;
                    unitScript = null;
                }
                catch (ArgumentException)
                {
                    unitScript = unitString;
                }

                port.SpguDscr = SpguUnit;
            }

            base.Unpack(package, index, translators);

            return this;
        }

        public void SetSpguQuery(SpguQuery unitQuery)
        {
            Throw.ForNull(unitQuery);

            querySpgus = unitQuery;
        }

        /// <summary>
        /// Searches the candidates of the port's unit and returns the matching instance from that
        /// set, or throws ArgumentException when the value is not found.
        /// </summary>
        protected override ResourceDescriptor Verify(IResourceDescriptor value)
        {
            Throw.ForNull(value);

            SpguDescriptorSet units = querySpgus(port.SpguDscr);

            int index = units.IndexOf(value);
            if (index < 0) throw new ArgumentException();

            return units[index];
        }

        protected override void SetUnitScript(string value)
        {
            // An ArgumentException from parsing or from SetUnit stores the text as a script
            // instead.
            try { SetUnit(SpguDescriptor.Parse(value)); }
            catch (ArgumentException) { unitScript = value; }
        }

        protected override void OverwriteUnitIvName()
        {
            // Only the voltage name is written, since this channel has no current name.
            if (vName.Length > 0) SpguUnit.VName = vName;
        }

        protected override void ParseAsUnit(string value)
        {
            try
            {
                // Assigns the parsed unit directly; when parsing fails the unit is kept and the
                // text becomes the script.
                unit = SpguDescriptor.Parse(value);
                unitScript = null;
            }
            catch (ArgumentException) { unitScript = value; }
        }

        protected override IDescriptor ConvertModeStringToDescriptor(string mode)
        {
            return OpMode.FindInSet(mode);
        }

        protected override ResourceDescriptor EvaluateUnitScript(IScriptContext context)
        {
            try
            {
                // A non-SPGU result and a NonDescriptorScriptException both become
                // NonSpguDescriptorScriptException carrying the script text.
                SpguDescriptor sourceDescriptor = context.EvaluateAsDescriptor(unitScript) as SpguDescriptor;

                if (sourceDescriptor == null) throw new NonSpguDescriptorScriptException(unitScript);

                return sourceDescriptor;
            }
            catch (NonDescriptorScriptException) { throw new NonSpguDescriptorScriptException(unitScript); }
        }

        /// <summary>
        /// Null or whitespace resets to the descriptor's VName; any other value is trimmed and
        /// checked as a label before it is stored.
        /// </summary>
        private void SetVName(string value)
        {
            if (value == null || (value = value.Trim()).Length == 0)
            {
                vName = SpguUnit.VName;
                return;
            }

            IdentifiableScriptObject.AssertLabelAsUserDefinedObject(value);
            vName = value;
        }

        /// <summary>
        /// Default query, which returns a set constructed from the given unit alone.
        /// </summary>
        private static SpguDescriptorSet Fallback(SpguDescriptor unit)
        {
            return new SpguDescriptorSet(unit);
        }
    }
}
