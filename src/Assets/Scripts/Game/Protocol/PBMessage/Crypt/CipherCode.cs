/// <summary>
/// Half-byte tables of DES.EncryptByte/DecryptByte: one row per cipher id, DECRYPT_CODE undoes ENCRYPT_CODE
/// </summary>
public static class CipherCode
{
    /// <summary>
    /// Each row must hold every value from 0 to 15 exactly once, or the inverse built below has
    /// gaps.
    /// </summary>
    public static readonly byte[,] ENCRYPT_CODE =
    {
        { 3, 14, 7, 9, 13, 11, 4, 5, 12, 8, 1, 0, 15, 6, 2, 10 },
        { 12, 9, 2, 10, 4, 5, 7, 11, 0, 14, 8, 15, 3, 1, 6, 13 },
        { 14, 5, 13, 7, 9, 12, 10, 15, 11, 6, 4, 2, 8, 0, 3, 1 },
        { 10, 6, 12, 2, 13, 4, 5, 7, 3, 0, 9, 14, 15, 8, 1, 11 },
        { 9, 0, 8, 6, 10, 5, 15, 7, 14, 1, 13, 2, 12, 3, 4, 11 },
        { 14, 15, 1, 10, 4, 9, 11, 0, 13, 7, 12, 5, 2, 6, 8, 3 },
        { 6, 14, 8, 3, 2, 5, 0, 10, 13, 4, 11, 1, 7, 12, 9, 15 },
        { 8, 12, 3, 4, 6, 15, 10, 14, 13, 1, 9, 2, 5, 7, 0, 11 },
    };

    /// <summary>
    /// Static initializers run in textual order, so this must stay below ENCRYPT_CODE; otherwise
    /// Invert receives null.
    /// </summary>
    public static readonly byte[,] DECRYPT_CODE = Invert(ENCRYPT_CODE);

    private static byte[,] Invert(byte[,] codes)
    {
        byte[,] result = new byte[codes.GetLength(0), 16];
        for (int i = 0; i < codes.GetLength(0); i++)
        {
            for (int j = 0; j < 16; j++)
            {
                // Swaps position and value: if a row sends 5 to 9, the inverse row sends 9 back to
                // 5.
                result[i, codes[i, j]] = (byte)j;
            }
        }
        return result;
    }
}
