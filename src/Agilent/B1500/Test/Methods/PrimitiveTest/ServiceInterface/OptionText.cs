using System.Text;
using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// Writes the options of a descriptor set as one line for the out-of-options messages.
    /// </summary>
    public static class OptionText
    {
        // --- PUBLISHED METHODS ---

        /// <summary>
        /// Joins the option names with ", "; a null set gives an empty string.
        /// </summary>
        public static string Join(IDescriptorSet options)
        {
            StringBuilder text = new StringBuilder();
            for (int i = 0; options != null && i < options.Count; i++)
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
