/*
 * Argument guards that throw when a value, or an element of an array, is null; the script classes
 * call ForNull first in their public methods, before using the context or package.
 */
using System;

namespace Agilent.B1500.Test.Methods.PrimitiveTest
{
	public class Throw
    {
        public static void ForNull(object x)
        {
            if (x == null)
            {
                throw new ArgumentNullException();
            }
        }

        public static void ForNullItem(Array array)
        {
            Throw.ForNull(array);
            try
            {
                foreach (object item in array)
                {
                    Throw.ForNull(item);
                }
            }
            catch (ArgumentNullException)
            {
                // A null element is reported as ArgumentException, while a null array is checked
                // outside the try and still throws ArgumentNullException.
                throw new ArgumentException();
            }
        }

        public static void ForNullArgs(params object[] objs)
        {
            if (objs == null)
            {
                return;
            }

            foreach (object obj in objs)
            {
                Throw.ForNull(obj);
            }
        }
	}
}
