/* Stand-in for winspool.drv (Windows print spooler, RAW printing), used by
 * K.Service.PrintService.UsbPrinterService. Any named printer opens; the bytes written to it are
 * appended to $KSTUB_DIR/printer.prn. */
#include "../native_stub.h"

int OpenPrinterA(const char *name, void **printer, void *defaults)
{
    (void)defaults;
    if (!name || !*name) { *printer = 0; return 0; }
    *printer = (void *)1;
    return 1;
}
int ClosePrinter(void *printer) { (void)printer; return 1; }
int StartDocPrinterA(void *printer, int level, void *docInfo) { (void)level; (void)docInfo; return printer ? 1 : 0; }
int EndDocPrinter(void *printer) { (void)printer; return 1; }
int StartPagePrinter(void *printer) { (void)printer; return 1; }
int EndPagePrinter(void *printer) { (void)printer; return 1; }
int WritePrinter(void *printer, const void *bytes, int count, int *written)
{
    if (!printer) { *written = 0; return 0; }
    stub_record("printer.prn", bytes, (size_t)count);
    *written = count;
    return 1;
}
