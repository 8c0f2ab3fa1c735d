namespace GooglePlayGames.OurUtils
{
    using System;

    /// <summary>
    /// Miscellaneous utility methods.
    /// </summary>
    public static class Misc
    {
        /// <summary>
        /// Determines whether the specified byte buffers are identical.
        /// </summary>
        /// <returns><c>true</c>, if the both buffers are identical, <c>false</c> otherwise.</returns>
        /// <param name="a">One byte buffer.</param>
        /// <param name="b">The other byte buffer.</param>
        public static bool BuffersAreIdentical(byte[] a, byte[] b)
        {
            // The same array, or two nulls, counts as identical before any length check.
            if (a == b)
            {
                return true;
            }

            // Only one side can be null here, so they differ.
            if (a == null || b == null)
            {
                return false;
            }

            if (a.Length != b.Length)
            {
                return false;
            }

            for (int i = 0; i < a.Length; ++i)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets a subset of a given byte array.
        /// </summary>
        /// <returns>The subset bytes.</returns>
        /// <param name="array">The original byte array from where to get the subset.</param>
        /// <param name="offset">The origin offset on the<c>array</c> parameter.</param>
        /// <param name="length">The number of bytes to get.</param>
        public static byte[] GetSubsetBytes(byte[] array, int offset, int length)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            // The offset must index an existing byte, so an empty array always throws here, even
            // for a zero length.
            if (offset < 0 || offset >= array.Length)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            // Example: with a 10-byte array and offset 7, length may be 0 to 3.
            if (length < 0 || (array.Length - offset) < length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            // The caller's own array is returned, not a copy, so writes to the result change the
            // input.
            if (offset == 0 && length == array.Length)
            {
                // It's the entire subset, so no need to copy it.
                return array;
            }

            byte[] subset = new byte[length];
            Array.Copy(array, offset, subset, 0, length);
            return subset;
        }

        /// <summary>
        /// Checks that the argument value is not null and return it.
        /// </summary>
        /// <returns>The argument value if it is not null.</returns>
        /// <param name="value">Argument value.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static T CheckNotNull<T>(T value)
        {
            // For a non-nullable value type this comparison is always false, so those values never
            // throw.
            if (value == null)
            {
                throw new ArgumentNullException();
            }

            return value;
        }

        /// <summary>
        /// Checks that the argument value is not null and return it.
        /// </summary>
        /// <param name="value">Argument value.</param>
        /// <param name="paramName">Parameter name.</param>
        /// <returns>The argument value if it is not null.</returns>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static T CheckNotNull<T>(T value, string paramName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(paramName);
            }

            return value;
        }
    }
}
