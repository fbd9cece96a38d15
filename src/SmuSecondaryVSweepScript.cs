/*
 * Holds an SMU secondary voltage sweep setup where start, step width, step count, current
 * compliance and power compliance can each be either a number kept by the base setup or a script
 * string to be resolved later. A non-null script field marks its parameter as scripted. Assigning
 * a number through an overridden setter clears the matching script, while assigning a script
 * leaves the stored number alone. Pack writes each parameter under a "Measurement.Secondary.*" key
 * as either its script or its number, and Unpack reads the same keys back, treating a string as a
 * script. Evaluate then turns each script into a number through the context.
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
    /// 表示 SMU 电压次级扫描设置的 primitive 脚本。
    /// </summary>
    public class SmuSecondaryVSweepScript : SmuSecondaryVSweepSetup, ISmuSecondaryVSweepScript
    {
        /// <summary>
        /// A null script means the parameter uses the number held by the base setup. A non-null
        /// script takes precedence in Pack and is turned into that number by Evaluate.
        /// </summary>
        private string startScript;
        private string stepWidthScript;
        private string stepCountScript;
        private string complianceScript;
        private string powerComplianceScript;

        /// <summary>
        /// 构造新对象。
        /// </summary>
        public SmuSecondaryVSweepScript()
        {
            // All five start as null, so a new object packs and evaluates purely from the base
            // numbers.
            this.startScript = null;
            this.stepWidthScript = null;
            this.stepCountScript = null;
            this.complianceScript = null;
            this.powerComplianceScript = null;
        }
        /// <summary>
        /// 构造新对象。
        /// </summary>
        /// <param name="x">要拷贝配置的对象。</param>
        protected SmuSecondaryVSweepScript(SmuSecondaryVSweepScript x)
            : base(x)
        {
            // The script strings are copied alongside the settings copied by base(x), so Clone
            // produces an object with the same scripted parameters.
            this.startScript = x.startScript;
            this.stepWidthScript = x.stepWidthScript;
            this.stepCountScript = x.stepCountScript;
            this.complianceScript = x.complianceScript;
            this.powerComplianceScript = x.powerComplianceScript;
        }

        #region ISmuSecondaryVSweepSetup

        /// <summary>
        /// 设置或返回扫描起始值。单位为伏特。
        /// </summary>
        public override IQualifiedDouble Start
        {
            get
            {
                return base.Start;
            }
            set
            {
                // Clearing the script after storing the number makes the number win. Without this,
                // Pack would still send the old script and Evaluate would overwrite this value.
                base.Start = value;
                this.StartScript = null;
            }
        }

        /// <summary>
        /// 设置或返回扫描起始值的脚本。使用此脚本，测试方法可以在执行过程中确定参数的值。
        /// </summary>
        public string StartScript
        {
            get
            {
                return startScript;
            }
            set
            {
                // Only the string is stored. The numeric Start keeps its old value until
                // EvaluateStartScript replaces it.
                startScript = value;
            }
        }

        /// <summary>
        /// 返回扫描终止值。
        /// </summary>
        public override IQualifiedDouble Stop
        {
            get
            {
                // 当存在任何一个脚本时，不应该返回一个合法的值，因为它不是仅仅由通常的数值经脚本计算得到的。
                if (this.startScript != null || this.stepWidthScript != null || this.stepCountScript != null)
                {
                    // Only the start and step scripts are checked here, so compliance and power
                    // compliance scripts leave Stop valid.
                    return new FullScaleQualifiedDouble(double.NaN, new InvalidValidityQualifier());
                }

                return base.Stop;
            }
        }

        /// <summary>
        /// 设置或返回步进宽度。单位为伏。
        /// </summary>
        public override IQualifiedDouble StepWidth
        {
            get
            {
                return base.StepWidth;
            }
            set
            {
                // As with Start, a numeric width replaces any width script.
                base.StepWidth = value;
                this.StepWidthScript = null;
            }
        }

        /// <summary>
        /// 设置或返回扫描步长的脚本。使用此脚本，测试方法可以在执行过程中确定参数的值。
        /// </summary>
        public string StepWidthScript
        {
            get
            {
                return stepWidthScript;
            }
            set
            {
                stepWidthScript = value;
            }
        }


        /// <summary>
        /// 设置或返回扫描步数。
        /// </summary>
        public override IQualifiedDouble StepCount
        {
            get
            {
                return base.StepCount;
            }
            set
            {
                // A numeric count drops any count script, so Pack and Evaluate use this number.
                base.StepCount = value;
                this.StepCountScript = null;
            }
        }

        /// <summary>
        /// 设置或返回扫描的步骤数的脚本。使用此脚本，测试方法可以在执行过程中确定参数的值。
        /// </summary>
        public string StepCountScript
        {
            get
            {
                return stepCountScript;
            }
            set
            {
                stepCountScript = value;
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
                // A numeric compliance drops any compliance script.
                base.Compliance = value;
                this.ComplianceScript = null;
            }
        }

        /// <summary>
        /// 设置或返回电流限制的脚本。使用此脚本，测试方法可以在执行过程中确定参数的值。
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
                // A numeric power compliance drops any power compliance script.
                this.PowerComplianceScript = null;
            }
        }

        /// <summary>
        /// 设置或返回功率限制的脚本。使用此脚本，测试方法可以在执行过程中确定参数的值。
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

        #endregion

        #region IChannelSetup

        /// <summary>
        /// 创建并返回该对象的副本。
        /// </summary>
        /// <returns>按值返回的副本对象，它已经是 ISmuSecondaryVSweepSetup 对象了。</returns>
        public override object Clone()
        {
            // The copy constructor copies both the base settings and the script strings, so the
            // copy packs and evaluates the same way as the original.
            return new SmuSecondaryVSweepScript(this);
        }

        #endregion

        #region IScript 成员

        /// <summary>
        /// 根据脚本实例中的脚本片段表达式的信息，计算并得到脚本所要求的外部仪器的状态信息。
        /// </summary>
        /// <param name="context">环境对象，包含解析脚本时必须的外部信息。</param>
        public void Evaluate(IScriptContext context)
        {
            // Scripts are evaluated in a fixed order: start, then the step pair, then compliance,
            // then power compliance. A NonNumericScriptException rethrown by any step leaves the
            // later parameters unevaluated.
            Throw.ForNull(context);

            this.EvaluateStartScript(context);
            this.EvaluateStepScripts(context);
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
            if (this.StartScript == null)
            {
                package.AddParameter("Measurement.Secondary.Start", 0, ((SmuSecondarySweepSetup)this).Start.Value);
            }
            else
            {
                package.AddParameter("Measurement.Secondary.Start", 0, this.StartScript);
            }

            // 脚本与数值只打包其中之一
            if (this.StepCountScript == null)
            {
                package.AddParameter("Measurement.Secondary.Count", 0, this.StepCount.Value);
            }
            else
            {
                package.AddParameter("Measurement.Secondary.Count", 0, this.StepCountScript);
            }
            if (this.StepWidthScript == null)
            {
                package.AddParameter("Measurement.Secondary.Step", 0, ((SmuSecondarySweepSetup)this).StepWidth.Value);
            }
            else
            {
                package.AddParameter("Measurement.Secondary.Step", 0, this.StepWidthScript);
            }

            if (this.ComplianceScript == null)
            {
                package.AddParameter("Measurement.Secondary.Compliance", 0, ((SmuSecondarySweepSetup)this).Compliance.Value);
            }
            else
            {
                package.AddParameter("Measurement.Secondary.Compliance", 0, this.ComplianceScript);
            }

            // A power compliance script may hold the text of a number that Unpack could not store
            // as a setting. It is packed as a string, so the receiver also treats it as a script.
            if (this.PowerComplianceScript == null)
            {
                package.AddParameter("Measurement.Secondary.PowerCompliance", 0, ((SmuSecondarySweepSetup)this).PowerCompliance.Value);
            }
            else
            {
                package.AddParameter("Measurement.Secondary.PowerCompliance", 0, this.PowerComplianceScript);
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
            Parameter scriptParameter = package.Parameters["Measurement.Secondary.Start"];
            if (scriptParameter != null)
            {
                string scriptString = null;
                scriptParameter.GetValue(ref scriptString);
                // A non-null string means the packed value was a script. Only the script is set,
                // and the numeric start stays as it was.
                if (scriptString != null)
                {
                    this.StartScript = scriptString;
                }
                else
                {
                    // Seeding the double with the current start means that, if GetValue leaves it
                    // untouched, the existing value is written back.
                    double value = ((SmuSecondarySweepSetup)this).Start.Value;
                    scriptParameter.GetValue(ref value);
                    ((SmuSecondarySweepSetup)this).Start = new FullScaleQualifiedDouble(value);
                }
            }

            Parameter widthParameter = package.Parameters["Measurement.Secondary.Step"];
            Parameter countParameter = package.Parameters["Measurement.Secondary.Count"];
            // When both width and count are present, they go through UnpackStep so the base
            // receives them in one SetStep call. Either one alone goes through its own helper.
            if (widthParameter != null && countParameter != null)
            {
                this.UnpackStep(widthParameter, countParameter);
            }
            else if (widthParameter != null)
            {
                this.UnpackStepWidth(widthParameter);
            }
            else if (countParameter != null)
            {
                this.UnpackStepCount(countParameter);
            }

            scriptParameter = package.Parameters["Measurement.Secondary.Compliance"];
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
                    // Same pattern as start: the current compliance seeds the double before
                    // GetValue.
                    double value = ((SmuSecondarySweepSetup)this).Compliance.Value;
                    scriptParameter.GetValue(ref value);
                    ((SmuSecondarySweepSetup)this).Compliance = new FullScaleQualifiedDouble(value);
                }
            }

            scriptParameter = package.Parameters["Measurement.Secondary.PowerCompliance"];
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
                    double value = ((SmuSecondarySweepSetup)this).PowerCompliance.Value;
                    scriptParameter.GetValue(ref value);
                    // If the base setter rejects the number with SetupException, its text is
                    // written straight to the field. This bypasses the PowerComplianceScript
                    // setter and its parse check, and EvaluatePowerComplianceScript later resolves
                    // the text like a script. For example, a rejected 0.5 is kept as the string
                    // from 0.5.ToString().
                    try
                    {
                        ((SmuSecondarySweepSetup)this).PowerCompliance = new FullScaleQualifiedDouble(value);
                    }
                    catch (SetupException)
                    {
                        this.powerComplianceScript = value.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// 从参数包里更新 Step 相关的配置。
        /// </summary>
        /// <param name="width">读取 Step 过程中使用的 Width 参数。</param>
        /// <param name="count">读取 Step 过程中使用的 Count 参数。</param>
        private void UnpackStep(Parameter width, Parameter count)
        {
            // A string and a double are read from each parameter. Whether each string is null
            // decides which of four cases applies. The doubles are seeded with current values, so
            // a GetValue that leaves them untouched writes back the existing step.
            string scriptOfWidth = null;
            double currentWidth = ((SmuSecondarySweepSetup)this).StepWidth.Value;
            width.GetValue(ref scriptOfWidth);
            width.GetValue(ref currentWidth);

            string scriptOfCount = null;
            double currentCount = this.StepCount.Value;
            count.GetValue(ref scriptOfCount);
            count.GetValue(ref currentCount);

            if (scriptOfWidth == null && scriptOfCount == null)
            {
                base.SetStep(new FullScaleQualifiedDouble(currentWidth), new FullScaleQualifiedDouble(currentCount));
            }
            else if (scriptOfWidth != null && scriptOfCount == null)
            {
                // Width is scripted. The base gets a width of 0.0 together with the unpacked
                // count, then the script is attached. For a count of 11, the base holds (0.0, 11)
                // until Evaluate replaces the width with the script's result.
                base.SetStep(new FullScaleQualifiedDouble(0.0), new FullScaleQualifiedDouble(currentCount));
                // The script is assigned after SetStep, so it is in place even if SetStep goes
                // through the overridden setters that clear scripts.
                this.StepWidthScript = scriptOfWidth;
            }
            else if (scriptOfWidth == null && scriptOfCount != null)
            {
                // Count is scripted. The unpacked width is kept with a count of 1.0 until Evaluate
                // replaces the count with the script's result.
                base.SetStep(new FullScaleQualifiedDouble(currentWidth), new FullScaleQualifiedDouble(1.0));
                this.StepCountScript = scriptOfCount;
            }
            else
            {
                // Both are scripted, so the base numbers are left unchanged. EvaluateStepScripts
                // later sets both together through SetStep.
                this.StepWidthScript = scriptOfWidth;
                this.StepCountScript = scriptOfCount;
            }
        }

        /// <summary>
        /// 从参数包里更新 StepWidth 相关的配置。
        /// </summary>
        /// <param name="item">读取过程中使用的参数。</param>
        private void UnpackStepWidth(Parameter item)
        {
            string scriptValue = null;
            item.GetValue(ref scriptValue);
            if (scriptValue != null)
            {
                // Returning early leaves the numeric width untouched, as in the Start case.
                this.StepWidthScript = scriptValue;
                return;
            }

            double currentValue = ((SmuSecondarySweepSetup)this).StepWidth.Value;
            item.GetValue(ref currentValue);
            ((SmuSecondarySweepSetup)this).StepWidth = new FullScaleQualifiedDouble(currentValue);
        }

        /// <summary>
        /// 从参数包里更新 StepCount 相关的配置。
        /// </summary>
        /// <param name="item">读取过程中使用的参数。</param>
        private void UnpackStepCount(Parameter item)
        {
            string scriptValue = null;
            item.GetValue(ref scriptValue);
            if (scriptValue != null)
            {
                this.StepCountScript = scriptValue;
                return;
            }

            double currentValue = this.StepCount.Value;
            item.GetValue(ref currentValue);
            // Assigning through this.StepCount goes through the override, which also clears
            // StepCountScript.
            this.StepCount = new FullScaleQualifiedDouble(currentValue);
        }

        #endregion

        #region Private

        /// <summary>
        /// 执行对起始值脚本的求值。
        /// </summary>
        /// <param name="context">环境对象，包含解析脚本时必须的外部信息。</param>
        private void EvaluateStartScript(IScriptContext context)
        {
            if (this.startScript == null)
            {
                return;
            }

            try
            {
                // Writing through base.Start instead of this.Start bypasses the override that
                // would clear startScript. The script therefore survives, and a later Evaluate
                // recomputes it.
                base.Start = context.EvaluateAsNumeric(this.startScript);
            }
            catch (NonNumericScriptException)
            {
                // Leave the catch clause here for any need will arise in the future.
                throw;
            }
        }

        /// <summary>
        /// 执行对步进宽度与步数脚本的求值。
        /// </summary>
        /// <param name="context">环境对象，包含解析脚本时必须的外部信息。</param>
        private void EvaluateStepScripts(IScriptContext context)
        {
            if (this.stepCountScript != null && this.stepWidthScript != null)
            {
                // The pair is passed to SetStep in one call. Width is evaluated before count,
                // since C# evaluates arguments left to right.
                base.SetStep(context.EvaluateAsNumeric(this.stepWidthScript), context.EvaluateAsNumeric(this.stepCountScript));
            }
            else
            {
                // With at most one step script, only that one is evaluated: count first, then
                // width. The unscripted parameter keeps its number.
                this.EvaluateStepCountScript(context);

                this.EvaluateStepWidthScript(context);
            }
        }

        /// <summary>
        /// 执行对步数脚本的求值。
        /// </summary>
        /// <param name="context">环境对象，包含解析脚本时必须的外部信息。</param>
        private void EvaluateStepCountScript(IScriptContext context)
        {
            if (this.stepCountScript == null)
            {
                return;
            }

            try
            {
                // As with the start, writing through base keeps stepCountScript set.
                base.StepCount = context.EvaluateAsNumeric(this.stepCountScript);
            }
            catch (NonNumericScriptException)
            {
                // Leave the catch clause here for any need will arise in the future.
                throw;
            }
        }

        /// <summary>
        /// 执行对步进宽度脚本的求值。
        /// </summary>
        /// <param name="context">环境对象，包含解析脚本时必须的外部信息。</param>
        private void EvaluateStepWidthScript(IScriptContext context)
        {
            if (this.stepWidthScript == null)
            {
                return;
            }

            try
            {
                // base.StepWidth keeps stepWidthScript set for later evaluations.
                base.StepWidth = context.EvaluateAsNumeric(this.stepWidthScript);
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
                // The number text stored by Unpack after a SetupException is evaluated here like
                // any other script. Writing through base keeps the field set.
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
