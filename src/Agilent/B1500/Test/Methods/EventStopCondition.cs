using Agilent.B1500.DataModels;

namespace Agilent.B1500.Test.Methods
{
    /// <summary>
    /// Counts the samples (events) it is given and fires on the count-th one and on every one
    /// after it; a count of zero or less fires on the first.
    /// </summary>
    public class EventStopCondition : IStopCondition
    {
        private readonly int count;
        private int events;


        // --- CONSTRUCTORS ---

        public EventStopCondition(int count)
        {
            this.count = count;
        }


        // --- PUBLISHED METHODS ---

        public void Reset(DatumDescriptorSet data)
        {
            events = 0;
        }


        public bool Check(IQualifiedDouble[] sample)
        {
            if (events < count)
            {
                ++events;
            }
            return events >= count;
        }
    }
}
