using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods
{
    /// <summary>
    /// A stop condition that never fires.
    /// </summary>
    public class FalseStopCondition : IStopCondition
    {
        // --- PUBLISHED METHODS ---

        public void Reset(DatumDescriptorSet data)
        {
        }


        public bool Check(IQualifiedDouble[] sample)
        {
            return false;
        }
    }
}
