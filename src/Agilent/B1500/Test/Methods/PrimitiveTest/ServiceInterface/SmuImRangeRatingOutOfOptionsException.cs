using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods.PrimitiveTest.ServiceInterface
{
    /// <summary>
    /// A script gave the current monitor range rating of an SMU that is none of the allowed options.
    /// </summary>
    public class SmuImRangeRatingOutOfOptionsException : OutOfOptionsException
    {
        // --- CONSTRUCTORS ---

        public SmuImRangeRatingOutOfOptionsException(string unit, string value, IDescriptorSet options)
            : base(unit + " current monitor range rating", value, options)
        {
        }
    }
}
