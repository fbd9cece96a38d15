/*
 * Holds an SMU synchronous current sweep setup where offset, ratio, current compliance and power
 * compliance can each be a number kept by the base setup or a script string to be resolved later.
 * A non-null script field marks its parameter as scripted. Assigning a number through an
 * overridden setter clears the matching field, and PowerCompliant reports false while a power
 * compliance script is set. Pack and Unpack move each parameter under a
 * "Measurement.Synchronous.*" key as either its script or its number. Evaluate turns the scripts
 * into numbers through the context, writing to the base properties so the scripts stay set.
 */
using Agilent.B1500.DataModels;
using Agilent.B1500.Instrumentation.Models.ValraNix.Primitives;
using Agilent.B1500.Instrumentation.Models.Spa.Primitives.ServiceInterface;
using Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface;
using Agilent.B1500.Test.Methods.ServiceInterface;
using Agilent.B1500.Transport;
using System;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ValraNix
{
    /// <summary>
    /// 表示 SMU 电流同步扫描设置的 primitive 脚本。
    /// </summary>
    public class SmuSynchronousISweepScript : SmuSynchronousISweepSetup, ISmuSynchronousISweepScript
    {
        /// <summary>
        /// A null script means the parameter uses the number held by the base setup. A non-null
        /// script is packed instead of that number and replaces it when Evaluate runs.
        /// </summary>
        private string offsetScript;
        private string ratioScript;
        private string complianceScript;
        private string powerComplianceScript;

        /// <summary>
        /// 构造新对象。
        /// </summary>
        public SmuSynchronousISweepScript()
        {
            // All four start as null, so a new object behaves like its base setup.
            this.offsetScript = null;
            this.ratioScript = null;
            this.complianceScript = null;
            this.powerComplianceScript = null;
        }
        /// <summary>
        /// 构造新对象。
        /// </summary>
        /// <param name="x">要拷贝配置的对象。</param>
        protected SmuSynchronousISweepScript(SmuSynchronousISweepScript x)
            : base(x)
        {
            // The script strings are copied alongside the settings copied by base(x), so Clone
            // keeps the same scripted parameters.
            this.offsetScript = x.offsetScript;
            this.ratioScript = x.ratioScript;
            this.complianceScript = x.complianceScript;
            this.powerComplianceScript = x.powerComplianceScript;
        }

        #region ISmuSynchronousISweepSetup

        /// <summary>
        /// 设置或返回偏置值。
        /// </summary>
        public override IQualifiedDouble Offset
        {
            get
            {
                return base.Offset;
            }
            set
            {
                base.Offset = value;
                // The field is cleared directly. Because OffsetScript only stores its value, this
                // has the same effect, and the number now wins in Pack and Evaluate.
                this.offsetScript = null;
            }
        }
        /// <summary>
        /// 设置或返回偏置值的脚本。使用此脚本，测试方法可以在执行过程中确定参数的值。
        /// </summary>
        public string OffsetScript
        {
            get
            {
                return offsetScript;
            }
            set
            {
                // Only the string is stored. The numeric offset stays until EvaluateOffsetScript
                // replaces it.
                offsetScript = value;
            }
        }

        /// <summary>
        /// 设置或返回缩放系数。
        /// </summary>
        public override IQualifiedDouble Ratio 
        { 
            get
            {
                return base.Ratio;
            }
            set
            {
                base.Ratio = value;
                // A numeric ratio drops any ratio script.
                this.ratioScript = null;
            }
        }
        /// <summary>
        /// 设置或返回缩放系数变量脚本。使用此脚本，测试方法可以在执行过程中确定参数的值。
        /// </summary>
        public string RatioScript
        {
            get
            {
                return ratioScript;
            }
            set
            {
                this.ratioScript = value;
            }
        }

        /// <summary>
        /// 设置或返回电流限制。
        /// </summary>
        public override IQualifiedDouble Compliance
        {
            get
            {
                return base.Compliance;
            }
            set
            {
                base.Compliance = value;
                // A numeric compliance drops any compliance script.
                this.complianceScript = null;
            }
        }
        /// <summary>
        /// 设置或返回电流限制变量脚本。使用此脚本，测试方法可以在执行过程中确定参数的值。
        /// </summary>
        public string ComplianceScript
        {
            get
            {
                return complianceScript;
            }
            set
            {
                complianceScript = value;
            }
        }

        /// <summary>
        /// 设置或返回功率限制。
        /// </summary>
        public override IQualifiedDouble PowerCompliance
        {
            get 
            {
                return base.PowerCompliance;
            }
            set
            {
                base.PowerCompliance = value;
                // A numeric power compliance drops any power compliance script, which also lets
                // PowerCompliant report the base state again.
                this.powerComplianceScript = null;
            }
        }
        /// <summary>
        /// 设置或返回功率限制变量脚本。使用此脚本，测试方法可以在执行过程中确定参数的值。
        /// </summary>
        public string PowerComplianceScript
        {
            get
            {
                return powerComplianceScript;
            }
            set
            {
                // The text is first passed to ParseAsPowerCompliance. If that throws
                // ArgumentException, the text is kept as the script. If it returns normally, the
                // script field is set to null and the text is not kept here.
                try
                {
                    ParseAsPowerCompliance(value);
                    powerComplianceScript = null;
                }
                catch (ArgumentException)
                {
                    powerComplianceScript = value;
                }
            }
        }
        /// <summary>
        /// 返回功率限制的监视状态；存在功率限制脚本时返回 false。
        /// </summary>
        public override bool PowerCompliant
        {
            // For example, with a script set and the base reporting true, the result is false.
            // With no script, the base value passes through unchanged.
            get
            {
                // 存在脚本时功率限制尚未确定，因此不能返回合法的监视状态
                return this.powerComplianceScript == null && base.PowerCompliant;
            }
        }

        #endregion

        #region IChannelSetup

        /// <summary>
        /// 创建并返回该对象的副本。
        /// </summary>
        /// <returns>按值返回的副本对象，它已经是 ISmuSynchronousISweepSetup 对象了。</returns>
        public override object Clone()
        {
            // The copy constructor copies both the base settings and the script strings, so the
            // copy packs and evaluates the same way as the original.
            return new SmuSynchronousISweepScript(this);
        }

        #endregion

        #region IScript 成员

        /// <summary>
        /// 根据脚本实例中的脚本片段表达式的信息，计算并得到脚本所要求的外部仪器的状态信息。
        /// </summary>
        /// <param name="context">环境对象，包含解析脚本时必须的外部信息。</param>
        public void Evaluate(IScriptContext context)
        {
            // Scripts are evaluated in a fixed order: offset, ratio, compliance, power compliance.
            // A NonNumericScriptException rethrown by any step leaves the later parameters
            // unevaluated.
            Throw.ForNull(context);

            this.EvaluateOffsetScript(context);
            this.EvaluateRatioScript(context);
            this.EvaluateComplianceScript(context);
            this.EvaluatePowerComplianceScript(context);
        }

        #endregion

        #region IPackable 成员

        /// <summary>
        /// 将仪器配置值打包到参数包中，使之可以在对象之间传递。
        /// </summary>
        /// <param name="package">需要打包的参数包。</param>
        public void Pack(IParameterPack package)
        {
            Throw.ForNull(package);

            // Each parameter goes out under one key at index 0. It is the script string when one
            // is set, otherwise the double from the base setup. Unpack tells the two apart by
            // trying to read a string first.
            if (this.OffsetScript == null)
            {
                package.AddParameter("Measurement.Synchronous.Offset", 0, ((SmuSynchronousSweepSetup)this).Offset.Value);
            }
            else
            {
                package.AddParameter("Measurement.Synchronous.Offset", 0, this.OffsetScript);
            }
            if (this.RatioScript == null)
            {
                package.AddParameter("Measurement.Synchronous.Ratio", 0, ((SmuSynchronousSweepSetup)this).Ratio.Value);
            }
            else
            {
                package.AddParameter("Measurement.Synchronous.Ratio", 0, this.RatioScript);
            }
            if (this.ComplianceScript == null)
            {
                package.AddParameter("Measurement.Synchronous.Compliance", 0, ((SmuSynchronousSweepSetup)this).Compliance.Value);
            }
            else
            {
                package.AddParameter("Measurement.Synchronous.Compliance", 0, this.ComplianceScript);
            }
            // A power compliance script may hold the text of a number Unpack could not store, and
            // it is packed as a string like any other script.
            if (this.PowerComplianceScript == null)
            {
                package.AddParameter("Measurement.Synchronous.PowerCompliance", 0, ((SmuSynchronousSweepSetup)this).PowerCompliance.Value);
            }
            else
            {
                package.AddParameter("Measurement.Synchronous.PowerCompliance", 0, this.PowerComplianceScript);
            }
        }

        /// <summary>
        /// 从参数包中更新仪器配置值，这在对象之间传递之后使用。
        /// </summary>
        /// <param name="package">需要从中读取参数的参数包。</param>
        public void Unpack(IParameterPack package)
        {
            Throw.ForNull(package);

            // A key missing from the package is skipped, leaving the current setting unchanged.
            Parameter scriptParameter = package.Parameters["Measurement.Synchronous.Offset"];
            if (scriptParameter != null)
            {
                string scriptString = null;
                scriptParameter.GetValue(ref scriptString);
                // A non-null string means the packed value was a script. Only the script is set,
                // and the numeric offset stays as it was.
                if (scriptString != null)
                {
                    this.OffsetScript = scriptString;
                }
                else
                {
                    // Seeding the double with the current offset means that, if GetValue leaves it
                    // untouched, the existing value is written back.
                    double value = ((SmuSynchronousSweepSetup)this).Offset.Value;
                    scriptParameter.GetValue(ref value);
                    ((SmuSynchronousSweepSetup)this).Offset = new FullScaleQualifiedDouble(value);
                }
            }

            scriptParameter = package.Parameters["Measurement.Synchronous.Ratio"];
            if (scriptParameter != null)
            {
                string scriptString = null;
                scriptParameter.GetValue(ref scriptString);
                if (scriptString != null)
                {
                    this.RatioScript = scriptString;
                }
                else
                {
                    double value = ((SmuSynchronousSweepSetup)this).Ratio.Value;
                    scriptParameter.GetValue(ref value);
                    ((SmuSynchronousSweepSetup)this).Ratio = new FullScaleQualifiedDouble(value);
                }
            }

            scriptParameter = package.Parameters["Measurement.Synchronous.Compliance"];
            if (scriptParameter != null)
            {
                string scriptString = null;
                scriptParameter.GetValue(ref scriptString);
                if (scriptString != null)
                {
                    this.ComplianceScript = scriptString;
                }
                else
                {
                    double value = ((SmuSynchronousSweepSetup)this).Compliance.Value;
                    scriptParameter.GetValue(ref value);
                    ((SmuSynchronousSweepSetup)this).Compliance = new FullScaleQualifiedDouble(value);
                }
            }

            scriptParameter = package.Parameters["Measurement.Synchronous.PowerCompliance"];
            if (scriptParameter != null)
            {
                string scriptString = null;
                scriptParameter.GetValue(ref scriptString);
                if (scriptString != null)
                {
                    this.PowerComplianceScript = scriptString;
                }
                else
                {
                    double value = ((SmuSynchronousSweepSetup)this).PowerCompliance.Value;
                    scriptParameter.GetValue(ref value);
                    // If the base setter rejects the number with SetupException, its text is
                    // written straight to the field. This bypasses the PowerComplianceScript
                    // setter and its parse check, and EvaluatePowerComplianceScript later resolves
                    // it like a script.
                    try
                    {
                        ((SmuSynchronousSweepSetup)this).PowerCompliance = new FullScaleQualifiedDouble(value);
                    }
                    catch (SetupException)
                    {
                        this.powerComplianceScript = value.ToString();
                    }
                }
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// 执行对偏置值脚本的求值。
        /// </summary>
        /// <param name="context">环境对象，包含解析脚本时必须的外部信息。</param>
        private void EvaluateOffsetScript(IScriptContext context)
        {
            if (this.offsetScript == null)
            {
                return;
            }

            try
            {
                // Writing through base.Offset instead of this.Offset bypasses the override that
                // would clear offsetScript. The script therefore survives, and a later Evaluate
                // recomputes it.
                base.Offset = context.EvaluateAsNumeric(this.offsetScript);
            }
            catch (NonNumericScriptException)
            {
                // Leave the catch clause here for any need will arise in the future.
                throw;
            }
        }

        /// <summary>
        /// 执行对缩放系数脚本的求值。
        /// </summary>
        /// <param name="context">环境对象，包含解析脚本时必须的外部信息。</param>
        private void EvaluateRatioScript(IScriptContext context)
        {
            if (this.ratioScript == null)
            {
                return;
            }

            try
            {
                // base.Ratio keeps ratioScript set for later evaluations.
                base.Ratio = context.EvaluateAsNumeric(this.ratioScript);
            }
            catch (NonNumericScriptException)
            {
                // Leave the catch clause here for any need will arise in the future.
                throw;
            }
        }

        /// <summary>
        /// 执行对电流限制值脚本的求值。
        /// </summary>
        /// <param name="context">环境对象，包含解析脚本时必须的外部信息。</param>
        private void EvaluateComplianceScript(IScriptContext context)
        {
            if (this.complianceScript == null)
            {
                return;
            }

            try
            {
                // base.Compliance keeps complianceScript set for later evaluations.
                base.Compliance = context.EvaluateAsNumeric(this.complianceScript);
            }
            catch (NonNumericScriptException)
            {
                // Leave the catch clause here for any need will arise in the future.
                throw;
            }
        }

        /// <summary>
        /// 执行对功率限制值脚本的求值。
        /// </summary>
        /// <param name="context">环境对象，包含解析脚本时必须的外部信息。</param>
        private void EvaluatePowerComplianceScript(IScriptContext context)
        {
            if (this.powerComplianceScript == null)
            {
                return;
            }

            try
            {
                // Writing through base keeps powerComplianceScript set, so PowerCompliant stays
                // false after evaluation.
                base.PowerCompliance = context.EvaluateAsNumeric(this.powerComplianceScript);
            }
            catch (NonNumericScriptException)
            {
                // Leave the catch clause here for any need will arise in the future.
                throw;
            }
        }

        #endregion
    }
}
