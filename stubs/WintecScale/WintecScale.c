/* Stand-in for WintecScale.dll (Wintec scale with built-in printer and cash drawer), used by
 * K.WeighService.WintecScale. Reports the weight in $KSTUB_DIR/scale_weight.txt; zero and tare act
 * on it; printed text goes to scale_print.txt, drawer opens to cash_drawer.txt. */
#include "../native_stub.h"

int read_standard(unsigned char *str) { return stub_read_standard(str); }
int send_zero(void) { stub_send_zero(); return 0xF0; }
int send_tare(const char *rbuf) { stub_send_tare(rbuf); return 0xF0; }
int OpenCashDrawerEx(void) { stub_record_text("cash_drawer.txt", "OPEN\n"); return 0xF0; }

int OpenPrinter(void) { return 0xF0; }
int BeginPrint(int printType) { (void)printType; return 0xF0; }
int PrintText(const char *str, int fontSize) { (void)fontSize; stub_record_text("scale_print.txt", str); return 0xF0; }
int CutPaper(int i) { (void)i; stub_record_text("scale_print.txt", "\n[CUT]\n"); return 0xF0; }
int ClosePrinterEx(void) { return 0xF0; }
