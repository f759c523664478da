/* Stand-in for WintecAnyPos_363.dll (Wintec S363 PC scale on a COM port), used by
 * K.WeighService.WintecAnyPos_363. Opens COM1-COM9, reports the weight in $KSTUB_DIR/scale_weight.txt;
 * zero and tare act on it; drawer opens go to cash_drawer.txt. */
#include "../native_stub.h"

static int opened = 0;

int OpenADCom(int com, int baudrate) { (void)baudrate; opened = com >= 1 && com <= 9; return opened; }
void CloseADCom(void) { opened = 0; }
int read_standard(unsigned char *str) { return opened ? stub_read_standard(str) : 0; }
int send_zero(void) { if (!opened) return 0; stub_send_zero(); return 0xF0; }
int send_tare(const char *rbuf) { if (!opened) return 0; stub_send_tare(rbuf); return 0xF0; }
int OpenCashDrawerEx(void) { stub_record_text("cash_drawer.txt", "OPEN\n"); return 0xF0; }
