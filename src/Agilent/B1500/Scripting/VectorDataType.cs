using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Scripting
{
    /// <summary>
    /// Vector data of a script (rank 1), such as a measured datum: the vectors, and how they
    /// spread over the secondary sweep.
    /// </summary>
    public class VectorDataType
    {
        private readonly QualifiedDoubleVectorCollection vectors;
        private readonly bool constantInVector;
        private readonly bool commonToVectors;

        // --- CONSTRUCTORS ---

        /// <summary>
        /// One full vector per secondary step.
        /// </summary>
        public VectorDataType(QualifiedDoubleVectorCollection vectors)
            : this(vectors, false, false)
        {
        }

        /// <param name="constantInVector">Each vector holds one value that stands for the whole
        /// vector (e.g. the secondary sweep value of a curve).</param>
        /// <param name="commonToVectors">One vector is shared by every secondary step (e.g. the
        /// primary sweep values).</param>
        public VectorDataType(QualifiedDoubleVectorCollection vectors, bool constantInVector, bool commonToVectors)
        {
            Throw.ForNull(vectors);
            this.vectors = vectors;
            this.constantInVector = constantInVector;
            this.commonToVectors = commonToVectors;
        }

        // --- PUBLISHED PROPERTIES ---

        public QualifiedDoubleVectorCollection Vectors
        {
            get { return vectors; }
        }

        public bool ConstantInVector
        {
            get { return constantInVector; }
        }

        public bool CommonToVectors
        {
            get { return commonToVectors; }
        }
    }
}
