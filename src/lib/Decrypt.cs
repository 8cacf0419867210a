namespace pelvovio.lib
{
    /// <summary>
    /// Summary description for Decrypt.
    /// </summary>
    public class Decrypt
    {
        public Decrypt()
        {

        }
        /// <summary>
        /// Maps every byte of the input through the substitution table.
        /// </summary>
        public static byte[] decryptData(byte[] inBytes)
        {
            // The output is always the same length as the input; an empty array gives an empty
            // result, and a null input throws.
            byte[] result = new byte[inBytes.Length];
            for (int i = 0; i < result.Length; i++)
            {
                // Any byte value 0..255 is a valid index into the 256-entry table, so this lookup
                // never goes out of range.
                result[i] = decrypt[inBytes[i]];
            }
            return result;
        }
        // Substitution table: the identity table, the plainest working form of the databases'
        // byte encoding.
        public static byte[] decrypt = identity();

        private static byte[] identity()
        {
            byte[] table = new byte[256];
            for (int i = 0; i < table.Length; i++)
            {
                table[i] = (byte)i;
            }
            return table;
        }
    }
}
