/*
 * Holds one sampling channel's assignment: a unit that is either a fixed resource descriptor or a
 * script resolved later through a script context, the current and voltage data names, and a mode
 * taken from the Modes set. Assigning a unit through SetUnit drops any script, while EvaluateUnit
 * resolves the script into the unit field and keeps the script. Pack and Unpack move the names and
 * mode through a parameter pack under "Channel.*" keys at a given index; the unit is not packed.
 * Subclasses supply verification, script handling, mode conversion and cloning.
 */
using System;
using System.Security.Permissions;
using Agilent.B1500.InterOpModels;
using Agilent.B1500.Transport;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix {
	public abstract class IvtSamplingChannelAssignment : AutoMarshalByRefObject, PrimitiveTest.ServiceInterface.IIvtSamplingChannelAssignment, ICloneable, IPackableItem {
	    public delegate void EventHandler(IvtSamplingChannelAssignment sender, System.EventArgs args);

		public abstract Instrumentation.Models.ValraNix.Primitives.ChannelUnitPortSetup Port { get; }

		public abstract Instrumentation.Models.Generic.Primitives.ServiceInterface.IResourceDescriptorSet Units { get; }

		public abstract string IName { get; set; }

		public abstract string VName { get; set; }

		public abstract DataModels.IDescriptorSet Modes { get; }

		protected Instrumentation.Models.Generic.Primitives.ServiceInterface.ResourceDescriptor unit;
		protected string unitScript;
		protected string iName;
		protected string vName;
		protected DataModels.IDescriptor mode;

		public IvtSamplingChannelAssignment(Instrumentation.Models.Generic.Primitives.ServiceInterface.ResourceDescriptor unit, string unitScript, string iName, string vName, DataModels.IDescriptor mode) {
			this.unit = unit;
			this.unitScript = unitScript;
			this.iName = iName;
			this.vName = vName;
			this.mode = mode;
		}

		/// <summary>
		/// Copy constructor for subclasses' Clone, copying each field of x into the new object.
		/// </summary>
		protected IvtSamplingChannelAssignment(IvtSamplingChannelAssignment x) {
			this.unit = x.unit;
			this.unitScript = x.unitScript;
			this.iName = x.iName;
			this.vName = x.vName;
			this.mode = x.mode;
		}

		/// <summary>
		/// The interface setter takes the broader interface type, but it goes through the same
		/// Verify and SetUnit path as the public Unit property.
		/// </summary>
		Instrumentation.Models.Generic.Primitives.ServiceInterface.IResourceDescriptor PrimitiveTest.ServiceInterface.IIvtSamplingChannelAssignment.Unit {
			get { return unit; }
			set { SetUnit(this.Verify(value)); }
		}
		public Instrumentation.Models.Generic.Primitives.ServiceInterface.ResourceDescriptor Unit {
			get { return unit; }
			set { SetUnit(this.Verify(value)); }
		}
		public string UnitScript {
			get { return unitScript; }
			set { SetUnitScript(value); }
		}
		Instrumentation.Models.Generic.Primitives.ServiceInterface.IResourceDescriptorSet PrimitiveTest.ServiceInterface.IIvtSamplingChannelAssignment.Units {
			get { return Units; }
		}
		public DataModels.IDescriptor Mode {
			get { return mode; }
			set { SetMode(value); }
		}
		/// <summary>
		/// Throws if either of this object's names equals either of x's names; a name equal to
		/// string.Empty never counts as a conflict. For example, IName "I1" and x.VName "I1" throw
		/// with "I1". IName is checked before VName.
		/// </summary>
		public void AssertNoDatumNameConfliction(PrimitiveTest.ValraNix.IvtSamplingChannelAssignment x) {
			if (x == null) {
				throw new System.ArgumentNullException();
			} else if ((IName == x.IName && IName != string.Empty) || (IName == x.VName && IName != string.Empty)) {
				throw new PrimitiveTest.ServiceInterface.DuplicateChannelDataNameException(IName);
			} else if ((VName == x.IName && VName != string.Empty) || (VName == x.VName && VName != string.Empty)) {
				throw new PrimitiveTest.ServiceInterface.DuplicateChannelDataNameException(VName);
			} else {
				return;
			}
		}
		/// <summary>
		/// A null array passes. Each option is compared with both IName and VName, and an empty
		/// option is skipped, so a list like ("", "Vd") throws only if a name is "Vd".
		/// </summary>
		public void AssertNoDatumNameConfliction(params string[] opts) {
			if (opts == null) {
				return ;
			} else {
				foreach(string opt in opts) {
					if ((IName == opt && opt != String.Empty) || (VName == opt && opt != string.Empty)) {
						throw new PrimitiveTest.ServiceInterface.DuplicateChannelDataNameException(opt);
					}
				}
				return ;
			}
		}
		/// <summary>
		/// Resolves the unit without storing it, unlike EvaluateUnit, so repeated calls evaluate
		/// the script again each time.
		/// </summary>
		public Instrumentation.Models.Generic.Primitives.ServiceInterface.ResourceDescriptor TestUnit(Test.Methods.IScriptContext context) {
			Throw.ForNull(context);
			if (unitScript == null) {
				return unit;
			} else {
				return EvaluateUnitScript(context);
			}
		}
		/// <summary>
		/// Only unit is replaced; unitScript stays set, so a later call evaluates again.
		/// OverwriteUnitIvName runs even when there is no script.
		/// </summary>
		public void EvaluateUnit(Test.Methods.IScriptContext context) {
			Throw.ForNull(context);
			if (unitScript != null) {
				unit = EvaluateUnitScript(context);
			}
			OverwriteUnitIvName();
		}

		/// <summary>
		/// ポートセットアップをスクリプトとして評価し、結果を単位に変換する。
		/// </summary>
		/// <param name="context">評価環境</param>
        protected virtual Instrumentation.Models.Generic.Primitives.ServiceInterface.ResourceDescriptor EvaluateUnitScript(Test.Methods.IScriptContext context) {
			// A non-descriptor result and a descriptor of another type are both reported as the
			// same NonResourceDescriptorScriptException naming the script.
			try {
                var result = context.EvaluateAsDescriptor(unitScript) as Agilent.B1500.Instrumentation.Models.Generic.Primitives.ServiceInterface.ResourceDescriptor;
                if (result == null) {
                    throw new Agilent.B1500.Test.Methods.ServiceInterface.NonResourceDescriptorScriptException(unitScript);
                }
                return result;
			} catch (Test.Methods.ServiceInterface.NonDescriptorScriptException) {
				throw new Test.Methods.ServiceInterface.NonResourceDescriptorScriptException(unitScript);
			}
		}
		/// <summary>
		/// Writes the names and the mode's string form only; unit and unitScript are left out of
		/// the pack.
		/// </summary>
		public virtual void Pack(IParameterPack package, int index) {
			Throw.ForNull(package);
			package.AddParameter("Channel.IName", index, this.iName);
			package.AddParameter("Channel.VName", index, this.vName);
			package.AddParameter("Channel.Mode", index, this.mode.ToString());
		}
		[Obsolete("Use Unpack(:IPackage, :int, :IParameterTranslatorSet) instead")]
		public void Unpack(IParameterPack package, int index) {
			Unpack(package, index, new Instrumentation.Models.ValraNix.Primitives.DefaultParameterTranslatorSet());
		}
		/// <summary>
		/// Each key is optional, and a missing one leaves its field as it was. A mode string that
		/// converts to null is ignored. A converted mode not found in Modes makes SetMode throw
		/// ArgumentException. Returns this so calls can chain.
		/// </summary>
		public virtual IvtSamplingChannelAssignment Unpack(IParameterPack package, int index, Instrumentation.Models.Spa.Primitives.IParameterTranslatorSet translators) {
			Throw.ForNull(package);
			{
				var par = package.Parameters["Channel.IName", index];
				if (par != null) {
					string value = null;
					par.GetValue(ref value);
					this.iName = value;
				}
			}
			{
				var par = package.Parameters["Channel.VName", index];
				if (par != null) {
					string value = null;
					par.GetValue(ref value);
					this.vName = value;
				}
			}
			{
				var par = package.Parameters["Channel.Mode", index];
				if (par != null) {
					string value = null;
					par.GetValue(ref value);
					var mode = ConvertModeStringToDescriptor(value);
					if (mode != null) {
						this.SetMode(mode);
					}
				}
			}
			return this;
		}
		/// <summary>
		/// Only a fixed unit gets a label; a scripted unit adds nothing. With VName "Vd" and IName
		/// "Id" the label is "Vd/Id", with only VName set it is "Vd", with only IName set it is
		/// "Id", and with both empty nothing is added.
		/// </summary>
		public void PoolResourceLabel(Instrumentation.Models.Generic.Primitives.ServiceInterface.ResourceLabelTable labels) {
			Throw.ForNull(labels);
			if (unitScript == null) {
				var v = VName as string;
				var i = IName as string;
				if (v.Length > 0) {
					labels.Add(this.unit, (i.Length > 0)? v + '/' + i: v);
				} else if (i.Length > 0) {
					labels.Add(this.unit, i);
				}
			}
		}
		#region abstract
		public abstract object Clone();
		public abstract void Verify();
		public abstract void VerifyConsistency();
		public abstract void SymbolizeUnit();
		public abstract void RecallUnit();
		public abstract void SyncPortScript();
		protected abstract Instrumentation.Models.Generic.Primitives.ServiceInterface.ResourceDescriptor Verify(Instrumentation.Models.Generic.Primitives.ServiceInterface.IResourceDescriptor value);
		protected abstract void SetUnitScript(string value);
		protected abstract void OverwriteUnitIvName();
		protected abstract void ParseAsUnit(string value);
		protected abstract DataModels.IDescriptor ConvertModeStringToDescriptor(string mode);
		#endregion
		#region protected
		/// <summary>
		/// Clearing the script makes TestUnit and EvaluateUnit use this fixed unit from now on.
		/// </summary>
		protected void SetUnit(Instrumentation.Models.Generic.Primitives.ServiceInterface.ResourceDescriptor unit) {
			this.unit = unit;
			this.unitScript = null;
		}
		/// <summary>
		/// Stores the element found in Modes rather than the argument, so mode is always an
		/// instance from that set. A value not in the set throws ArgumentException and leaves mode
		/// unchanged.
		/// </summary>
		protected void SetMode(DataModels.IDescriptor value) {
			Throw.ForNull(value);
			var index = Modes.IndexOf(value);
			if (index < 0) {
				throw new System.ArgumentException();
			} else {
				this.mode = Modes[index];
			}
		}
		#endregion
	}
}
