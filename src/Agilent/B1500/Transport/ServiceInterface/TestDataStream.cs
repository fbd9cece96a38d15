using System;
using System.Collections.Generic;

using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Transport.ServiceInterface
{
    /// <summary>
    /// The stream that the instrument fills during a run, one sample (a value per datum) at a
    /// time. It ends when it holds SampleCount samples or when its stop condition fires on a
    /// sample; that sample is kept.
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
        /// The most samples the stream takes.
        /// </summary>
        public int SampleCount
        {
            get { return sampleCount; }
        }


        /// <summary>
        /// The number of samples written so far.
        /// </summary>
        public int Count
        {
            get { return samples.Count; }
        }


        /// <summary>
        /// True when the stop condition fired.
        /// </summary>
        public bool Stopped
        {
            get { return stopped; }
        }


        /// <summary>
        /// True when the stream takes no more samples.
        /// </summary>
        public bool Ended
        {
            get { return stopped || samples.Count >= sampleCount; }
        }


        // --- PUBLISHED METHODS ---

        /// <summary>
        /// Adds one sample (one value per datum, in the order of Data) and returns true while the
        /// stream takes more. Throws InvalidOperationException once the stream has ended and
        /// ArgumentException when the sample does not have one value per datum.
        /// </summary>
        public bool Write(IQualifiedDouble[] sample)
        {
            Throw.ForNullItem(sample);
            if (Ended)
            {
                throw new InvalidOperationException("The data stream has ended.");
            }
            if (sample.Length != data.Count)
            {
                throw new ArgumentException("A sample needs one value per datum.");
            }

            samples.Add((IQualifiedDouble[])sample.Clone());
            if (stopCondition.Check(sample))
            {
                stopped = true;
            }
            return !Ended;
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
