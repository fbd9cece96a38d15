using System.Collections.Generic;

using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Test.Methods
{
    /// <summary>
    /// A chain of stop conditions: each sample goes to the first condition, and on to the next one
    /// only when the previous one fires on it; the group fires when the last one does. For
    /// example, a datum comparison followed by EventStopCondition(3) fires on the third sample
    /// that meets the comparison.
    /// </summary>
    public class StopConditionGroup : IStopCondition
    {
        private readonly List<IStopCondition> conditions = new List<IStopCondition>();


        // --- CONSTRUCTORS ---

        public StopConditionGroup(IStopCondition first)
        {
            Add(first);
        }


        // --- PUBLISHED METHODS ---

        /// <summary>
        /// Appends a condition at the end of the chain.
        /// </summary>
        public void Add(IStopCondition condition)
        {
            Throw.ForNull(condition);
            conditions.Add(condition);
        }


        public void Reset(DatumDescriptorSet data)
        {
            foreach (IStopCondition condition in conditions)
            {
                condition.Reset(data);
            }
        }


        public bool Check(IQualifiedDouble[] sample)
        {
            foreach (IStopCondition condition in conditions)
            {
                if (!condition.Check(sample))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
