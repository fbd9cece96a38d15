using System;

namespace Agilent.B1500.Library
{
    /// <summary>
    /// Names the code module, the data module and the profile that make up a function module, and
    /// whether the host may modify it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class FunctionModuleAttribute : Attribute
    {
        // --- CONSTRUCTORS ---

        public FunctionModuleAttribute(Type code, Type data, Type profile)
        {
            CodeModule = code;
            DataModule = data;
            Profile = profile;
            ModificationControl = true;
        }


        // --- PUBLISHED PROPERTIES ---

        public Type CodeModule { get; private set; }

        public Type DataModule { get; private set; }

        public Type Profile { get; private set; }

        /// <summary>
        /// True (the default) when the host controls modification of the module.
        /// </summary>
        public bool ModificationControl { get; set; }
    }
}
