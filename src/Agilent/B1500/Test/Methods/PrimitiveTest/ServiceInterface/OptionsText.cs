using System.Text;
using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Lists the options of a descriptor set for the out-of-options messages, e.g. "ON, OFF".
    /// </summary>
    internal static class OptionsText
    {
        // --- PUBLISHED METHODS ---

        public static string Join(IDescriptorSet options)
        {
            if (options == null)
            {
                return string.Empty;
            }

            StringBuilder text = new StringBuilder();
            for (int i = 0; i < options.Count; i++)
            {
                if (i > 0)
                {
                    text.Append(", ");
                }
                text.Append(options[i].ToString());
            }
            return text.ToString();
        }
    }
}
