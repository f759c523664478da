/* Stand-in for Encrypt_EEC.dll, used by K.CashierModule.Helpers.EncryptEEC. Decrypt_CY_Ext reads
 * the text as hex (the stand-in encoding of stubs/km_enc) into DesStr; text that is not hex is
 * copied unchanged. The key is not used. DesStr must hold the result and its closing zero. */
#include <string.h>

static int hexval(char c)
{
    if (c >= '0' && c <= '9') return c - '0';
    if (c >= 'A' && c <= 'F') return c - 'A' + 10;
    if (c >= 'a' && c <= 'f') return c - 'a' + 10;
    return -1;
}

long Decrypt_CY_Ext(const char *DecryptStr, const char *key, unsigned char *DesStr)
{
    (void)key;
    if (!DecryptStr || !DesStr) return -1;
    size_t n = strlen(DecryptStr);
    int isHex = n % 2 == 0;
    for (size_t i = 0; isHex && i < n; i++)
        if (hexval(DecryptStr[i]) < 0) isHex = 0;
    if (!isHex)
    {
        memcpy(DesStr, DecryptStr, n + 1);
        return 0;
    }
    for (size_t i = 0; i < n / 2; i++)
        DesStr[i] = (unsigned char)(hexval(DecryptStr[i * 2]) * 16 + hexval(DecryptStr[i * 2 + 1]));
    DesStr[n / 2] = 0;
    return 0;
}
