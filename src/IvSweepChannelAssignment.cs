/*
 * Models one channel of an IV sweep. It holds a resource unit, or a script that resolves to one,
 * plus current and voltage data names and a mode that must belong to the subclass's Modes set.
 * Assigning a unit through either Unit property clears the script. TestUnit and EvaluateUnit
 * resolve the script against an IScriptContext. Pack and Unpack move the names and mode to and
 * from a parameter pack under a caller-supplied index. Subclasses supply unit verification, the
 * candidate sets and script handling.
 */
using System;

using Agilent.B1500.DataModels;
using Agilent.B1500.InterOpModels;
using Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    public abstract class IvSweepChannelAssignment
    :   AutoMarshalByRefObject, IIvSweepChannelAssignment
    ,   IPackableItem, ICloneable
    {
        public delegate void EventHandler (IvSweepChannelAssignment sender, EventArgs args);

        protected ResourceDescriptor unit;
        /// <summary>
        /// When non-null, the unit is taken from evaluating this script rather than from the unit
        /// field; SetUnit resets it to null.
        /// </summary>
        protected string unitScript;
        protected string iName;
        protected string vName;
        /// <summary>
        /// Values set through SetMode are the matching element of Modes, while the constructor and
        /// copy constructor assign without that check.
        /// </summary>
        protected IDescriptor mode;

        public abstract ChannelUnitPortSetup Port
        {
            get;
        }

        public abstract IResourceDescriptorSet Units
        {
            get;
        }

        public abstract string IName
        {
            set;
            get;
        }

        public abstract string VName
        {
            set;
            get;
        }

        public abstract IDescriptorSet Modes
        {
            get;
        }

        public abstract IDescriptor Function
        {
            set;
            get;
        }

        public abstract IDescriptorSet Functions
        {
            get;
        }

        public IvSweepChannelAssignment(
            ResourceDescriptor unit,
            string unitScript,
            string iName,
            string vName,
            IDescriptor mode
        ) {
            Throw.ForNull(unit);

            this.unit = unit;
            this.unitScript = unitScript;
            this.iName = iName;
            this.vName = vName;
            this.mode = mode;
        }

        /// <summary>
        /// The unit is taken through Clone(), while the script, names and mode are assigned as the
        /// same references as in x.
        /// </summary>
        protected IvSweepChannelAssignment(IvSweepChannelAssignment x)
        {
            this.unit = x.unit.Clone();
            this.unitScript = x.unitScript;
            this.iName = x.iName;
            this.vName = x.vName;
            this.mode = x.mode;
        }

        IResourceDescriptor IIvSweepChannelAssignment.Unit
        {
            get { return unit; }
            // Both setters pass the value through the subclass Verify before SetUnit, so assigning
            // a unit also drops any unit script and makes the channel fixed.
            set { SetUnit(Verify(value)); }
        }

        public ResourceDescriptor Unit
        {
            get { return unit; }
            set { SetUnit(Verify((IResourceDescriptor)value)); }
        }

        public string UnitScript
        {
            get { return unitScript; }
            set { SetUnitScript(value); }
        }

        IResourceDescriptorSet IIvSweepChannelAssignment.Units
        {
            get { return Units; }
        }

        public IDescriptor Mode
        {
            get { return mode; }
            set { SetMode(value); }
        }

        /// <summary>
        /// Throws when either of this channel's names equals either of x's names and that name is
        /// not empty. For example, IName "Id" against x.VName "Id" throws with "Id", while two
        /// empty names pass.
        /// </summary>
        public void AssertNoDatumNameConfliction(IvSweepChannelAssignment x)
        {
            if (x == null)
            {
                throw new ArgumentNullException();
            }

            // N.B. Empty value accepted for iName and vName
            if (IName == x.IName && IName != string.Empty
            ||  IName == x.VName && IName != string.Empty)
            {
                throw new DuplicateChannelDataNameException(IName);
            }
            if (VName == x.IName && VName != string.Empty
            ||  VName == x.VName && VName != string.Empty)
            {
                throw new DuplicateChannelDataNameException(VName);
            }
        }

        /// <summary>
        /// A null array is accepted and checks nothing. Each non-empty entry that equals IName or
        /// VName throws with that entry.
        /// </summary>
        public void AssertNoDatumNameConfliction(params string[] opts)
        {
            if (opts == null)
            {
                return;
            }

            foreach (string x in opts)
            {
                if (IName == x && x != string.Empty
                    ||  VName == x && x != string.Empty)
                {
                    throw new DuplicateChannelDataNameException(x);
                }
            }
        }

        /// <summary>
        /// Resolves the unit without storing it, whereas EvaluateUnit replaces the unit field with
        /// the result.
        /// </summary>
        public ResourceDescriptor TestUnit(IScriptContext context)
        {
            Throw.ForNull(context);

            if (unitScript == null)
            {
                return unit;
            }
        
            return EvaluateUnitScript(context);
        }

        /// <summary>
        /// The script is kept after evaluation, so later calls evaluate it again.
        /// OverwriteUnitIvName runs whether or not a script was present.
        /// </summary>
        public void EvaluateUnit(IScriptContext context)
        {
            Throw.ForNull(context);

            if (unitScript != null)
            {
                unit = EvaluateUnitScript(context);
            }

            OverwriteUnitIvName();
        }

        /// <summary>
        /// Writes the names and mode under the same keys that Unpack reads. mode.ToString()
        /// requires mode to be non-null.
        /// </summary>
        public virtual void Pack(IParameterPack package, int index)
        {
            #region Proscribed

            Throw.ForNull(package);

            #endregion

            package.AddParameter("Channel.IName", index, iName);
            package.AddParameter("Channel.VName", index, vName);
            package.AddParameter("Channel.Mode",  index, mode.ToString());
        }

        [Obsolete("Use Unpack(:IPackage, :int, :IParameterTranslatorSet) instead")]
        public void Unpack(IParameterPack package, int index)
        {
            Unpack
            (   package,
                index,
                new DefaultParameterTranslatorSet()
            );
        }

        /// <summary>
        /// A missing parameter leaves its field unchanged. A name that is present is assigned as
        /// read, even null. A mode string is applied only when the subclass converts it to a
        /// non-null descriptor, and SetMode then throws if that descriptor is not in Modes. Returns
        /// this so calls can be chained.
        /// </summary>
        public virtual IvSweepChannelAssignment Unpack
        (   IParameterPack package,
            int index,
            IParameterTranslatorSet translators
        ) {
            #region Proscribed

            Throw.ForNull(package);

            #endregion

            Parameter p;
            
            p = package.Parameters["Channel.IName", index];
            if (p != null)
            {
                string value = null;
                p.GetValue(ref value);
                this.iName = value;
            }

            p = package.Parameters["Channel.VName", index];
            if (p != null)
            {
                string value = null;
                p.GetValue(ref value);
                this.vName = value;
            }

            p = package.Parameters["Channel.Mode", index];
            if (p != null)
            {
                string value = null;
                p.GetValue(ref value);

                IDescriptor d = this.ConvertModeStringToDescriptor(value);
                if (d != null)
                {
                    this.SetMode(d);
                }
            }

            return this;
        }

        /// <summary>
        /// Only fixed units are labelled, because a scripted unit has no settled descriptor here.
        /// With VName "Vd" and IName "Id" the label is "Vd/Id". With only one name set, that name
        /// alone is used. With both names empty, no label is added.
        /// </summary>
        public void PoolResourceLabel(ResourceLabelTable labels)
        {
            #region Proscribed

            Throw.ForNull(labels);

            #endregion

            if (unitScript == null)
            {
                string ivName = VName;
                string dcName = IName;

                if (ivName.Length > 0)
                {
                    labels.Add
                    (   unit,
                        dcName.Length > 0 ? ivName + '/' + dcName : ivName
                    );
                }
                else if (dcName.Length > 0)
                {
                    labels.Add(unit, dcName);
                }
            }
        }

        /// <summary>
        /// A result that is not a ResourceDescriptor, or a NonDescriptorScriptException from the
        /// context, surfaces as NonSmuDescriptorScriptException carrying the script text. Other
        /// exceptions propagate unchanged.
        /// </summary>
        protected virtual ResourceDescriptor EvaluateUnitScript
        (   IScriptContext context
        ) {
            try
            {
                ResourceDescriptor retval
                =   context.EvaluateAsDescriptor(unitScript)
                    as   ResourceDescriptor;

                if (retval == null)
                {
                    throw new NonSmuDescriptorScriptException(unitScript);
                }

                return retval;
            }
            catch (NonDescriptorScriptException)
            {
                throw new NonSmuDescriptorScriptException(unitScript);
            }
        }

        protected abstract ResourceDescriptor Verify
        (   IResourceDescriptor value
        );

        /// <summary>
        /// Performs no null check of its own. Both Unit setters pass the result of Verify.
        /// </summary>
        protected void SetUnit(ResourceDescriptor unit)
        {
            this.unit = unit;
            this.unitScript = null;
        }

        protected abstract void SetUnitScript(string value);

        /// <summary>
        /// Looks the value up with IndexOf and stores the set's own element, so mode always refers
        /// to an entry of Modes. A value absent from Modes raises ArgumentException.
        /// </summary>
        protected void SetMode(IDescriptor value)
        {
            Throw.ForNull(value);

            int i = this.Modes.IndexOf(value);
            if (i < 0)
            {
                throw new ArgumentException();
            }

            this.mode = this.Modes[i];
        }

        /// <summary>
        /// Called by EvaluateUnit after any script has been resolved into the unit field.
        /// </summary>
        protected abstract void OverwriteUnitIvName();

        #region PackedSweepChannel

        protected abstract void ParseAsUnit(string value);

        #endregion
        #region IPackableItem

        /// <summary>
        /// Unpack treats a null result as an unrecognized mode and keeps the current one.
        /// </summary>
        protected abstract IDescriptor ConvertModeStringToDescriptor(
            string mode
        );

        public abstract object Clone();

        #endregion
        #region IvSweepChannelAssignment

        public abstract void Verify();

        public abstract void VerifyConsistency();

        public abstract void SymbolizeUnit();

        public abstract void RecallUnit();

        public abstract void SyncPortScript();

        #endregion
    }
}
