using System.Collections.Generic;
using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.PrimitiveTest;
using Agilent.B1500.Test.Methods.ServiceInterface;

namespace Agilent.B1500.Scripting
{
    /// <summary>
    /// A script context: named constants and function macros (names are case-sensitive), and
    /// the evaluation of script text against them (see Expression for the grammar).
    /// </summary>
    public class ScriptContext : IScriptContext
    {
        private readonly Dictionary<string, IdentifiableScriptObject> items = new Dictionary<string, IdentifiableScriptObject>();
        private readonly HashSet<FunctionMacro> running = new HashSet<FunctionMacro>();

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// Adds the object, replacing one of the same name.
        /// </summary>
        public void Add(IdentifiableScriptObject item)
        {
            Throw.ForNull(item);
            items[item.Name] = item;
        }

        /// <summary>
        /// Throws ScriptException on a syntax error.
        /// </summary>
        public Expression Parse(string text)
        {
            return new Expression(text, this);
        }

        public IQualifiedDouble EvaluateAsNumeric(string text)
        {
            NumericType value = TryEvaluate(text) as NumericType;
            if (value == null)
            {
                throw new NonNumericScriptException(text);
            }
            return value.Value;
        }

        public string EvaluateAsString(string text)
        {
            string value = TryEvaluate(text) as string;
            if (value == null)
            {
                throw new NonStringScriptException(text);
            }
            return value;
        }

        /// <summary>
        /// A descriptor held by a name, or a string that names one of the descriptors held by the
        /// names of this context; otherwise NonDescriptorScriptException.
        /// </summary>
        public IDescriptor EvaluateAsDescriptor(string text)
        {
            object value = TryEvaluate(text);
            IDescriptor descriptor = value as IDescriptor;
            if (descriptor != null)
            {
                return descriptor;
            }
            string name = value as string;
            if (name == null)
            {
                throw new NonDescriptorScriptException(text);
            }
            DescriptorSet known = new DescriptorSet();
            foreach (IdentifiableScriptObject item in items.Values)
            {
                Constant constant = item as Constant;
                if (constant != null && constant.Value is IDescriptor)
                {
                    known.Add((IDescriptor)constant.Value);
                }
            }
            try
            {
                return DescriptorResolver.Resolve(name, known);
            }
            catch (UnresolvedDescriptorException)
            {
                throw new NonDescriptorScriptException(text);
            }
        }

        // --- INTERNAL METHODS ---

        /// <summary>
        /// The value of the name; ScriptException when the name is unknown.
        /// </summary>
        internal object GetValue(string name)
        {
            IdentifiableScriptObject item;
            if (!items.TryGetValue(name, out item))
            {
                throw new ScriptException("Unknown name: " + name);
            }
            return item.GetValue(this);
        }

        /// <summary>
        /// The value of the macro's procedure; a macro that uses itself throws ScriptException.
        /// </summary>
        internal object EvaluateMacro(FunctionMacro macro)
        {
            if (!running.Add(macro))
            {
                throw new ScriptException("The macro uses itself: " + macro.Name);
            }
            try
            {
                return Parse(macro.Procedure).Evaluate();
            }
            finally
            {
                running.Remove(macro);
            }
        }

        // --- PRIVATE METHODS ---

        /// <summary>
        /// The value of the text, or null when it cannot be parsed or evaluated.
        /// </summary>
        private object TryEvaluate(string text)
        {
            try
            {
                return Parse(text).Evaluate();
            }
            catch (ScriptException)
            {
                return null;
            }
        }
    }
}
