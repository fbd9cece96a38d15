using Agilent.B1500.DataModels;
using Agilent.B1500.Test.Methods.PrimitiveTest;

namespace Agilent.B1500.Scripting
{
    /// <summary>
    /// A list of vectors of qualified doubles, such as one vector per secondary sweep step.
    /// </summary>
    public class QualifiedDoubleVectorCollection
    {
        private readonly IQualifiedDouble[][] vectors;

        // --- CONSTRUCTORS ---

        /// <summary>
        /// The vectors as given (the arrays are not copied); a null vector throws
        /// ArgumentException.
        /// </summary>
        public QualifiedDoubleVectorCollection(IQualifiedDouble[][] vectors)
        {
            Throw.ForNullItem(vectors);
            this.vectors = vectors;
        }

        /// <summary>
        /// The given number of empty vectors.
        /// </summary>
        public QualifiedDoubleVectorCollection(int count)
        {
            vectors = new IQualifiedDouble[count][];
            for (int i = 0; i < count; ++i)
            {
                vectors[i] = new IQualifiedDouble[0];
            }
        }

        // --- PUBLISHED PROPERTIES ---

        public int Count
        {
            get { return vectors.Length; }
        }

        public IQualifiedDouble[] this[int index]
        {
            get { return vectors[index]; }
        }
    }
}
