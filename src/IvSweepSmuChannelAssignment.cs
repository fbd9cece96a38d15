/*
 * Binds one SMU port to an IV sweep channel. The unit is held either as a concrete descriptor or
 * as an unresolved script string, together with an operation mode from OpMode, an output function
 * from OutputFunction, and current and voltage data names. The unit can change through parsing,
 * unpacking from a parameter pack or evaluating its script. RecallUnit copies unit and script from
 * the port into this object, and SyncPortScript copies them back. Candidate units come from a
 * query delegate that starts as Fallback and can be replaced by SetSmuQuery. Verify and
 * VerifyConsistency check mode and function against the unit's qualifier and check that the two
 * data names differ.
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
    using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;

    public class IvSweepSmuChannelAssignment :
        IvSweepChannelAssignment,
        IIvSweepSmuChannelAssignment
    {
        /// <summary>
        /// Returns the units that may be chosen in place of the given unit; both Units and
        /// Verify(IResourceDescriptor) go through this delegate.
        /// </summary>
        public delegate SmuDescriptorSet SmuQuery(SmuDescriptor unit);

        /// <summary>
        /// Holds the descriptor constants for SMU operation modes; the trailing numbers next to
        /// each field give its position in Set.
        /// </summary>
        public class OpMode
        {
            public static readonly IDescriptor I;                                        //0
            public static readonly IDescriptor V;                                        //1
            public static readonly IDescriptor IPulse;                                   //2
            public static readonly IDescriptor VPulse;                                   //3
            public static readonly IDescriptor Common;                                   //4

            /// <summary>
            /// Set holds all five modes in the order I, V, IPULSE, VPULSE, COMMON; ISet and VSet
            /// pair each source kind with its pulsed form, and PulseSet holds only the two pulsed
            /// modes.
            /// </summary>
            public static readonly IDescriptorSet Set;
            public static readonly IDescriptorSet ISet;
            public static readonly IDescriptorSet VSet;
            public static readonly IDescriptorSet PulseSet;

            /// <summary>
            /// Each field is assigned inside the Add call, so the constant and its entry in Set are
            /// the same instance; the later sets reuse those instances instead of creating new
            /// descriptors.
            /// </summary>
            static OpMode()
            {
                DescriptorSet set = new DescriptorSet();
                set.Add(I = new Descriptor("I"));
                set.Add(V = new Descriptor("V"));
                set.Add(IPulse = new Descriptor("IPULSE"));
                set.Add(VPulse = new Descriptor("VPULSE"));
                set.Add(Common = new Descriptor("COMMON"));
                Set = set;

                DescriptorSet pulseSet = new DescriptorSet();
                pulseSet.Add(IPulse);
                pulseSet.Add(VPulse);
                PulseSet = pulseSet;

                ISet = new DescriptorSet { I, IPulse };
                VSet = new DescriptorSet { V, VPulse };
            }

            /// <summary>
            /// Linear scan comparing each descriptor's ToString with an exact string match, so
            /// "IPULSE" returns IPulse while "ipulse" or an unknown name returns null, which
            /// callers must handle.
            /// </summary>
            public static IDescriptor FindInSet(string value)
            {
                for (int i = 0; i < Set.Count; i++)
                {
                    if (Set[i].ToString() == value) return Set[i];
                }

                return null;
            }
        }

        /// <summary>
        /// Holds the sweep-role descriptors, written VAR1, VAR2, VAR1' and CONST, in that order
        /// inside Set.
        /// </summary>
        public class OutputFunction
        {
            public static readonly IDescriptor PrimarySweep;                             //0
            public static readonly IDescriptor SecondarySweep;                           //1
            public static readonly IDescriptor SynchronousSweep;                         //2
            public static readonly IDescriptor Constant;                                 //3

            public static readonly IDescriptorSet Set;

            static OutputFunction()
            {
                DescriptorSet set = new DescriptorSet();
                set.Add(PrimarySweep = new Descriptor("VAR1"));
                set.Add(SecondarySweep = new Descriptor("VAR2"));
                set.Add(SynchronousSweep = new Descriptor("VAR1'"));
                set.Add(Constant = new Descriptor("CONST"));
                Set = set;
            }

            /// <summary>
            /// Uses the same exact-match scan as OpMode.FindInSet, for example "VAR1'" returns
            /// SynchronousSweep and anything not in Set returns null.
            /// </summary>
            public static IDescriptor FindInSet(string value)
            {
                for (int i = 0; i < Set.Count; i++)
                {
                    if (Set[i].ToString() == value) return Set[i];
                }

                return null;
            }
        }

        /// <summary>
        /// Taken as passed by the public constructor, but cloned by the copy constructor, so a copy
        /// never shares its port with the original.
        /// </summary>
        private SmuPortScript port;
        /// <summary>
        /// Starts as Constant and is otherwise changed only through SetFunction, so it always holds
        /// an instance taken from OutputFunction.Set.
        /// </summary>
        private IDescriptor function;

        /// <summary>
        /// Never null, because it starts as Fallback and SetSmuQuery rejects null.
        /// </summary>
        private SmuQuery querySmus;

        /// <summary>
        /// The null checks in the base arguments let a null port reach the check in the body
        /// instead of failing while the arguments are built; the descriptor must be an
        /// SpaSmuDescriptor or the casts throw. The mode starts as Common.
        /// </summary>
        public IvSweepSmuChannelAssignment(SmuPortScript port)
            : base
            (
              port == null ? null : port.SmuDscr,
              port == null ? string.Empty : port.SmuDscrScript,
              port == null ? string.Empty : ((SpaSmuDescriptor)port.SmuDscr).IName,
              port == null ? string.Empty : ((SpaSmuDescriptor)port.SmuDscr).VName,
              OpMode.Common
            )
        {
            Throw.ForNull(port);

            this.port = port;

            function = OutputFunction.Constant;
            
            querySmus = Fallback;

            if (unit.Qualifier is VmuQualifier)
            {
                mode = OpMode.I;
            }
        }

        /// <summary>
        /// Copies the port by cloning, resets the query to Fallback instead of copying the
        /// delegate, and re-reads unit and script from the cloned port.
        /// </summary>
        protected IvSweepSmuChannelAssignment(IvSweepSmuChannelAssignment x)
            : base(x)
        {
            port = (SmuPortScript)x.port.Clone();
            function = x.function;
            querySmus = Fallback;

            unit = port.SmuDscr;
            unitScript = port.SmuDscrScript;
        }

        public override ChannelUnitPortSetup Port
        {
            get { return port; }
        }

        public SmuDescriptor SmuUnit
        {
            get { return (SmuDescriptor)unit; }
            set { unit = value; }
        }

        /// <summary>
        /// Asks the query delegate for the candidates of the current unit; with Fallback this is a
        /// set constructed from that unit alone.
        /// </summary>
        public override IResourceDescriptorSet Units
        {
            get { return querySmus(SmuUnit); }
        }

        public override string IName
        {
            // The first read with an empty name stores the descriptor's default IName in iName, so
            // later reads return the stored value.
            get { return iName.Length > 0 ? iName : iName = ((SpaSmuDescriptor)SmuUnit).IName; }
            set { SetIName(value); }
        }

        public override string VName
        {
            get { return vName.Length > 0 ? vName : vName = ((SpaSmuDescriptor)SmuUnit).VName; }
            set { SetVName(value); }
        }

        public override IDescriptorSet Modes
        {
            get { return OpMode.Set; }
        }

        public override IDescriptor Function
        {
            get { return function; }
            set { SetFunction(value); }
        }

        public override IDescriptorSet Functions
        {
            get { return OutputFunction.Set; }
        }

        public override object Clone()
        {
            return new IvSweepSmuChannelAssignment(this);
        }

        /// <summary>
        /// Common mode is only valid with a constant output; the name comparison uses the getters,
        /// so default names taken from the descriptor are compared as well.
        /// </summary>
        public override void Verify()
        {
            if (Mode.Equals(OpMode.Common) && !function.Equals(OutputFunction.Constant)) throw new NotConstantCommonModeException(unit);
            if (IName == VName) throw new DuplicateChannelDataNameException(IName);
        }

        /// <summary>
        /// Each check looks at the unit's qualifier, and the first mismatch throws.
        /// </summary>
        public override void VerifyConsistency()
        {
            VerifyForGndu();
            VerifyForVsu();
            VerifyForVmu();
        }

        /// <summary>
        /// A scripted unit is replaced by a virtual descriptor built from the current unit and the
        /// script, and then any custom data names are written onto the descriptor.
        /// </summary>
        public override void SymbolizeUnit()
        {
            if (unitScript != null) unit = SmuDescriptor.CreateVirtual(SmuUnit, unitScript);

            OverwriteUnitIvName();
        }

        /// <summary>
        /// Reverses SyncPortScript by taking unit and script back from the port, which discards
        /// changes made only on this object.
        /// </summary>
        public override void RecallUnit()
        {
            unit = port.SmuDscr;
            unitScript = port.SmuDscrScript;
        }

        public override void SyncPortScript()
        {
            port.SmuDscr = SmuUnit;
            port.SmuDscrScript = unitScript;
        }

        /// <summary>
        /// Reads unit and script from the port, not from this object's fields, so a unit change
        /// made here appears in the pack only after SyncPortScript. The script text wins over the
        /// descriptor text when both exist.
        /// </summary>
        public override void Pack(IParameterPack package, int index)
        {
            Throw.ForNull(package);

            package.AddParameter
                (
                    "Channel.Unit", index,
                    port.SmuDscrScript == null
                        ? port.SmuDscr.ToString() :
                          port.SmuDscrScript
                );

            base.Pack(package, index);

            package.AddParameter("Channel.Func", index, function.ToString());
        }

        /// <summary>
        /// Reads the unit, then the base fields, then the function, in the same order Pack writes
        /// them. A missing parameter leaves the matching value unchanged.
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
                    // A translated descriptor that is not an SMU becomes null through the as cast
                    // instead of raising an exception.
                    unit = translators.Unit.Translate(unitString) as SmuDescriptor;
                    unitScript = null;
                }
                catch (ArgumentException)
                {
                    // The unit field keeps its previous value here, and only the script holds the
                    // new text.
                    unitScript = unitString;
                }

                // Runs whether or not translation succeeded; the port's script field is not
                // touched.
                port.SmuDscr = SmuUnit;
            }

            base.Unpack(package, index, translators);

            Parameter functionParameter = package.Parameters["Channel.Func", index];

            if (functionParameter != null)
            {
                string functionString = null;
                functionParameter.GetValue(ref functionString);

                // The local shadows the field; an unknown function name is ignored and the current
                // function is kept.
                IDescriptor function = OutputFunction.FindInSet(functionString);
                if (function != null) SetFunction(function);
            }

            return this;
        }

        public void SetSmuQuery(SmuQuery unitQuery)
        {
            Throw.ForNull(unitQuery);

            querySmus = unitQuery;
        }

        /// <summary>
        /// Looks the value up among the candidates of the port's unit, not the current unit, and
        /// returns the set's own instance; a value that is not found throws ArgumentException.
        /// </summary>
        protected override ResourceDescriptor Verify(IResourceDescriptor value)
        {
            Throw.ForNull(value);

            SmuDescriptorSet units = querySmus(port.SmuDscr);

            int index = units.IndexOf(value);
            if (index < 0) throw new ArgumentException();

            return units[index];
        }

        protected override void SetUnitScript(string value)
        {
            // An ArgumentException from parsing or from SetUnit keeps the text as a script, and
            // the unit is left unchanged.
            try { SetUnit(SmuDescriptor.Parse(value)); }
            catch (ArgumentException) { unitScript = value; }
        }

        protected override void OverwriteUnitIvName()
        {
            // Writes only non-empty custom names, changing the descriptor object itself; after
            // RecallUnit that object is the one held by the port.
            if (iName.Length > 0) ((SpaSmuDescriptor)SmuUnit).IName = iName;
            if (vName.Length > 0) ((SpaSmuDescriptor)SmuUnit).VName = vName;
        }

        /// <summary>
        /// Unlike SetUnitScript, this assigns the parsed unit directly without going through
        /// SetUnit; when parsing fails the unit is kept and the text becomes the script.
        /// </summary>
        protected override void ParseAsUnit(string value)
        {
            try
            {
                unit = SmuDescriptor.Parse(value);
                unitScript = null;
            }
            catch (ArgumentException) { unitScript = value; }
        }

        protected override IDescriptor ConvertModeStringToDescriptor(string mode)
        {
            return OpMode.FindInSet(mode);
        }

        /// <summary>
        /// A result that is not an SMU descriptor and a NonDescriptorScriptException both end as
        /// NonSmuDescriptorScriptException carrying the script text.
        /// </summary>
        protected override ResourceDescriptor EvaluateUnitScript(IScriptContext context)
        {
            try
            {
                SmuDescriptor sourceDescriptor = context.EvaluateAsDescriptor(unitScript) as SmuDescriptor;

                if (sourceDescriptor == null) throw new NonSmuDescriptorScriptException(unitScript);

                return sourceDescriptor;
            }
            catch (NonDescriptorScriptException) { throw new NonSmuDescriptorScriptException(unitScript); }
        }

        /// <summary>
        /// Null or whitespace resets the name to the descriptor's default; any other value is
        /// trimmed and checked as a label, so "  Id " is stored as "Id".
        /// </summary>
        private void SetIName(string value)
        {
            if (value == null || (value = value.Trim()).Length == 0)
            {
                iName = ((SpaSmuDescriptor)SmuUnit).IName;
                return;
            }

            IdentifiableScriptObject.AssertLabelAsUserDefinedObject(value);
            iName = value;
        }

        private void SetVName(string value)
        {
            if (value == null || (value = value.Trim()).Length == 0)
            {
                vName = ((SpaSmuDescriptor)SmuUnit).VName;
                return;
            }

            IdentifiableScriptObject.AssertLabelAsUserDefinedObject(value);
            vName = value;
        }

        /// <summary>
        /// Stores the set's own instance, so the function always compares equal to one of the
        /// OutputFunction constants.
        /// </summary>
        private void SetFunction(IDescriptor value)
        {
            Throw.ForNull(value);

            int index = OutputFunction.Set.IndexOf(value);
            if (index < 0) throw new ArgumentException();

            function = OutputFunction.Set[index];
        }

        /// <summary>
        /// A GNDU is only allowed in Common mode.
        /// </summary>
        private void VerifyForGndu()
        {
            if (unit.Qualifier is GnduQualifier &&
                !mode.Equals(OpMode.Common)) throw new SmuGnduNotCommonModeException();
        }

        /// <summary>
        /// A VSU is only allowed in Common or V mode, so IPULSE, for example, throws.
        /// </summary>
        private void VerifyForVsu()
        {
            if (unit.Qualifier is VsuQualifier &&
                !(mode.Equals(OpMode.Common) || mode.Equals(OpMode.V))) throw new VsuNotVOrCommonModeException(unit.ToString());
        }

        private void VerifyForVmu()
        {
            if (!(unit.Qualifier is VmuQualifier)) return;

            if (!(mode.Equals(OpMode.I) && function.Equals(OutputFunction.Constant))) throw new VmuNotConstantIModeException(unit.ToString());
        }

        /// <summary>
        /// Default query, which returns a set constructed from the given unit alone.
        /// </summary>
        private static SmuDescriptorSet Fallback(SmuDescriptor unit)
        {
            return new SmuDescriptorSet(unit);
        }
    }
}
