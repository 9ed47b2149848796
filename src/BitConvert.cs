using System;

namespace ObmeRix
{
    public class BitConvert
    {
        /// <summary>
        /// Returns the four bytes stored after IntValue, which are the first four bytes of e, so T
        /// is meant to be a 32-bit enum.
        /// </summary>
        public static unsafe int Enum32ToInt<T>(T e) where T : struct
        {
            Shell<T> shell = default;
            shell.Enum = e;
            int* pointer = &shell.IntValue;
            pointer++;
            return *pointer;
        }

        /// <summary>
        /// Writes into the same four bytes, making this the inverse of Enum32ToInt.
        /// </summary>
        public static unsafe T IntToEnum32<T>(int value) where T : struct
        {
            Shell<T> shell = default;
            int* pointer = &shell.IntValue;
            pointer++;
            *pointer = value;
            return shell.Enum;
        }

        // The first 4 bytes of Enum are read and written through the int slot that follows IntValue.
        private struct Shell<T> where T : struct
        {
            public int IntValue;
            public T Enum;
        }
    }
}
