using Agilent.B1500.DataModels;
using Agilent.B1500.Nls;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A script gave a setting a value that is none of its options; the base of the
    /// out-of-options exceptions, one for each setting.
    /// </summary>
    public abstract class OutOfOptionsException : NlsException
    {
        // --- CONSTRUCTORS ---

        /// <summary>
        /// The message names the setting, the rejected value and the options, e.g.
        /// The post output "MID" is not one of START, STOP.
        /// </summary>
        protected OutOfOptionsException(string setting, string value, IDescriptorSet options)
            : base(string.Format("The {0} \"{1}\" is not one of {2}.", setting, value, string.Join(", ", options)))
        {
        }
    }
}
