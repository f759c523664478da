/* Stand-in for km_enc.dll (string encoding library), used by K.CashierModule.Helpers.kmEncHelpApi.
 * EncString3 hands back the input as upper-case hex text and DecString2 turns such hex text back;
 * both allocate the output, which FreeMemory releases. Returns 0 on success. */
#include <stdlib.h>
#include <string.h>

static int hexval(char c)
{
    if (c >= '0' && c <= '9') return c - '0';
    if (c >= 'A' && c <= 'F') return c - 'A' + 10;
    if (c >= 'a' && c <= 'f') return c - 'a' + 10;
    return -1;
}

long EncString3(const char *szIn, char **pOutBuf, unsigned int *pnOutSize)
{
    static const char digits[] = "0123456789ABCDEF";
    size_t n = szIn ? strlen(szIn) : 0;
    char *out = malloc(n * 2 + 1);
    if (!out) return -1;
    for (size_t i = 0; i < n; i++)
    {
        out[i * 2] = digits[(unsigned char)szIn[i] >> 4];
        out[i * 2 + 1] = digits[(unsigned char)szIn[i] & 15];
    }
    out[n * 2] = 0;
    *pOutBuf = out;
    *pnOutSize = (unsigned int)(n * 2);
    return 0;
}

long DecString2(const char *szIn, char **pOutBuf, unsigned int *pnOutSize)
{
    size_t n = szIn ? strlen(szIn) : 0;
    *pOutBuf = NULL;
    *pnOutSize = 0;
    if (n % 2) return -1;
    char *out = malloc(n / 2 + 1);
    if (!out) return -1;
    for (size_t i = 0; i < n / 2; i++)
    {
        int hi = hexval(szIn[i * 2]), lo = hexval(szIn[i * 2 + 1]);
        if (hi < 0 || lo < 0) { free(out); return -1; }
        out[i] = (char)(hi * 16 + lo);
    }
    out[n / 2] = 0;
    *pOutBuf = out;
    *pnOutSize = (unsigned int)(n / 2);
    return 0;
}

long FreeMemory(void *pData)
{
    free(pData);
    return 0;
}
