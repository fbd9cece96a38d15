using System;

using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Test.Methods
{
    /// <summary>
    /// Fires when the value of one datum of the sample meets a test, such as a comparison with a
    /// threshold (which a NaN value never meets). A datum that the stream does not carry never
    /// fires.
    /// </summary>
    public class DatumStopCondition : IStopCondition
    {
        private readonly string datumName;
        private readonly Func<double, bool> test;
        private int index = -1;


        // --- CONSTRUCTORS ---

        protected DatumStopCondition(IDatumDescriptor datum, Func<double, bool> test)
        {
            Throw.ForNullArgs(datum, test);
            this.datumName = datum.Name;
            this.test = test;
        }


        // --- PUBLISHED METHODS ---

        /// <summary>Fires when Val &gt; Th.</summary>
        public static IStopCondition CreateDatumGreaterStopCondition(IDatumDescriptor datum, IQualifiedDouble threshold)
        {
            Throw.ForNull(threshold);
            double th = threshold.Value;
            return new DatumStopCondition(datum, v => v > th);
        }


        /// <summary>Fires when Val &lt; Th.</summary>
        public static IStopCondition CreateDatumLessStopCondition(IDatumDescriptor datum, IQualifiedDouble threshold)
        {
            Throw.ForNull(threshold);
            double th = threshold.Value;
            return new DatumStopCondition(datum, v => v < th);
        }


        /// <summary>Fires when |Val| &gt; |Th|.</summary>
        public static IStopCondition CreateDatumAbsoluteGreaterStopCondition(IDatumDescriptor datum, IQualifiedDouble threshold)
        {
            Throw.ForNull(threshold);
            double th = Math.Abs(threshold.Value);
            return new DatumStopCondition(datum, v => Math.Abs(v) > th);
        }


        /// <summary>Fires when |Val| &lt; |Th|.</summary>
        public static IStopCondition CreateDatumAbsoluteLessStopCondition(IDatumDescriptor datum, IQualifiedDouble threshold)
        {
            Throw.ForNull(threshold);
            double th = Math.Abs(threshold.Value);
            return new DatumStopCondition(datum, v => Math.Abs(v) < th);
        }


        public void Reset(DatumDescriptorSet data)
        {
            index = IndexOfName(data, datumName);
        }


        public bool Check(IQualifiedDouble[] sample)
        {
            if (index < 0 || sample == null || index >= sample.Length || sample[index] == null)
            {
                return false;
            }
            return test(sample[index].Value);
        }


        // --- PRIVATE METHODS ---

        /// <summary>
        /// The column of the named datum in the data, or -1.
        /// </summary>
        private static int IndexOfName(DatumDescriptorSet data, string name)
        {
            if (data == null)
            {
                return -1;
            }
            for (int i = 0; i < data.Count; ++i)
            {
                if (data[i].Name == name)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
