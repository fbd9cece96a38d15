using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Test.Methods
{
    /// <summary>
    /// Fires when either of two conditions fires; both see every sample.
    /// </summary>
    public class OrStopCondition : IStopCondition
    {
        private readonly IStopCondition left;
        private readonly IStopCondition right;


        // --- CONSTRUCTORS ---

        public OrStopCondition(IStopCondition left, IStopCondition right)
        {
            Throw.ForNullArgs(left, right);
            this.left = left;
            this.right = right;
        }


        // --- PUBLISHED METHODS ---

        public void Reset(DatumDescriptorSet data)
        {
            left.Reset(data);
            right.Reset(data);
        }


        public bool Check(IQualifiedDouble[] sample)
        {
            // Both are checked so that each keeps its own count.
            bool l = left.Check(sample);
            bool r = right.Check(sample);
            return l || r;
        }
    }
}
