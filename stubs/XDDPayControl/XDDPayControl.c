/* Stand-in for XDDPayControl.dll (XiangQian pay control), used by K.CashierModule.Helpers.XddHelper.
 * No pay terminal is attached: the ERP pay-way query answers nothing (channel off) and the terminal
 * query fails. The control version is handed out hex-encoded, the stand-in encoding of stubs/km_enc. */
#include <stdlib.h>
#include <string.h>

#define STUB_VERSION "1.0.0.0"

int GetXddCtrlVersion_e(const char *strIn, int nSize, char *szOut)
{
    static const char digits[] = "0123456789ABCDEF";
    size_t n = strlen(STUB_VERSION);
    (void)strIn;
    if (!szOut || (int)(n * 2 + 1) > nSize) return -1;
    for (size_t i = 0; i < n; i++)
    {
        szOut[i * 2] = digits[(unsigned char)STUB_VERSION[i] >> 4];
        szOut[i * 2 + 1] = digits[(unsigned char)STUB_VERSION[i] & 15];
    }
    szOut[n * 2] = 0;
    return 0;
}

long GetERPPayWay(char **pOutBuf, unsigned long *pnOutSize)
{
    *pOutBuf = NULL;
    *pnOutSize = 0;
    return -1;
}

long GetERPPayWayEx(char **pOutBuf, unsigned long *pnOutSize)
{
    return GetERPPayWay(pOutBuf, pnOutSize);
}

int FreeString(char *sz)
{
    free(sz);
    return 0;
}

int InitErpInfo_e(const char *szJsInfo)
{
    return szJsInfo && *szJsInfo ? 0 : -1;
}

long SetWndFocus_f(void *intprt)
{
    (void)intprt;
    return 0;
}

int setProxy(const char *ip, int port, const char *user, const char *pass)
{
    (void)ip; (void)port; (void)user; (void)pass;
    return 0;
}

int GetTerminalInfo(char **pOut, int *pnOutSize)
{
    *pOut = NULL;
    *pnOutSize = 0;
    return -1;
}
