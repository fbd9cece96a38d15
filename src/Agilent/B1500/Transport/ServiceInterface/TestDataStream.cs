using System;
using System.Collections.Generic;

using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Transport.ServiceInterface
{
    /// <summary>
    /// The stream that the instrument fills during a run, one sample (a value per datum) at a
    /// time, one curve of SampleCount samples after another. It takes samples until its stop
    /// condition fires on one; that sample is kept.
    /// </summary>
    public class TestDataStream
    {
        private readonly DatumDescriptorSet data;
        private readonly int sampleCount;
        private readonly IStopCondition stopCondition;
        private readonly List<IQualifiedDouble[]> samples = new List<IQualifiedDouble[]>();
        private bool stopped;


        // --- CONSTRUCTORS ---

        public TestDataStream(DatumDescriptorSet data, int sampleCount)
            : this(data, sampleCount, new FalseStopCondition())
        {
        }


        public TestDataStream(DatumDescriptorSet data, int sampleCount, IStopCondition stopCondition)
        {
            Throw.ForNullArgs(data, stopCondition);
            this.data = data;
            this.sampleCount = sampleCount;
            this.stopCondition = stopCondition;
            this.stopCondition.Reset(data);
        }


        // --- PUBLISHED PROPERTIES ---

        /// <summary>
        /// The data names, one column per datum.
        /// </summary>
        public DatumDescriptorSet Data
        {
            get { return data; }
        }


        /// <summary>
        /// The number of samples of one curve.
        /// </summary>
        public int SampleCount
        {
            get { return sampleCount; }
        }


        // --- PUBLISHED METHODS ---

        /// <summary>
        /// Adds one sample (one value per datum, in the order of Data) and returns false once the
        /// stop condition has fired. Throws InvalidOperationException after that and
        /// ArgumentException when the sample does not have one value per datum.
        /// </summary>
        public bool Write(IQualifiedDouble[] sample)
        {
            Throw.ForNullItem(sample);
            if (stopped)
            {
                throw new InvalidOperationException("The data stream has ended.");
            }
            if (sample.Length != data.Count)
            {
                throw new ArgumentException("A sample needs one value per datum.");
            }

            samples.Add((IQualifiedDouble[])sample.Clone());
            stopped = stopCondition.Check(sample);
            return !stopped;
        }


        /// <summary>
        /// The samples written so far, as one chunk.
        /// </summary>
        public TestDataChunk CreateChunk()
        {
            return new TestDataChunk(data, samples.ToArray());
        }
    }
}
