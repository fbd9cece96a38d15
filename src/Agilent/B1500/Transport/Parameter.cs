namespace Agilent.B1500.Transport
{
    /// <summary>
    /// One entry of a parameter pack: a key, an index and either a string or a number. Reading
    /// the value as the other kind leaves the caller's variable as it was.
    /// </summary>
    public class Parameter
    {
        private readonly string key;
        private readonly int index;
        private string text;
        private double number;

        // --- CONSTRUCTORS ---

        /// <summary>
        /// The number 0 until a value is set.
        /// </summary>
        internal Parameter(string key, int index)
        {
            this.key = key;
            this.index = index;
        }

        // --- PUBLISHED PROPERTIES ---

        public string Key
        {
            get { return key; }
        }

        public int Index
        {
            get { return index; }
        }

        /// <summary>
        /// True when the value is a string, false when it is a number.
        /// </summary>
        public bool IsString
        {
            get { return text != null; }
        }

        /// <summary>
        /// The string value, or null when the value is a number.
        /// </summary>
        public string Text
        {
            get { return text; }
        }

        /// <summary>
        /// The number value; 0 when the value is a string.
        /// </summary>
        public double Number
        {
            get { return number; }
        }

        // --- PUBLISHED METHODS ---

        /// <summary>
        /// Sets value to the string; a number leaves value unchanged.
        /// </summary>
        public void GetValue(ref string value)
        {
            if (text != null)
            {
                value = text;
            }
        }

        /// <summary>
        /// Sets value to the number; a string leaves value unchanged.
        /// </summary>
        public void GetValue(ref double value)
        {
            if (text == null)
            {
                value = number;
            }
        }

        /// <summary>
        /// Sets value to the number rounded to the nearest integer; a string, or a number out of
        /// the Int32 range (or NaN), leaves value unchanged.
        /// </summary>
        public void GetValue(ref int value)
        {
            if (text == null && number >= int.MinValue && number <= int.MaxValue)
            {
                value = (int)System.Math.Round(number);
            }
        }

        /// <summary>
        /// Sets value to true for a non-zero number, false for zero; a string leaves value
        /// unchanged.
        /// </summary>
        public void GetValue(ref bool value)
        {
            if (text == null)
            {
                value = number != 0.0;
            }
        }

        // --- INTERNAL METHODS ---

        internal void SetValue(string text)
        {
            this.text = text;
            this.number = 0.0;
        }

        internal void SetValue(double number)
        {
            this.text = null;
            this.number = number;
        }
    }
}
