/* Stand-in for WintecAnyPos_T_L_L_15.dll (T_L_L-15 / L-10B PC scale), used by
 * K.WeighService.WintecAnyPos_T_L_L_15_T_L_L_15. ReadWeight answers "WGT:<status><net>P<tare>"
 * from $KSTUB_DIR/scale_weight.txt (status 1 stable, 3 stable at zero, 5 stable with tare);
 * zero and tare act on it; drawer opens go to cash_drawer.txt. */
#include "../native_stub.h"

/* The caller frees the returned text, so it is allocated per call. */
char *ReadWeight(void)
{
    char *text = malloc(64);
    double net = stub_net();
    int status = stub_tare != 0 ? 5 : (net > -0.0005 && net < 0.0005) ? 3 : 1;
    snprintf(text, 64, "WGT:%d%07.3fP%07.3f", status, net, stub_tare);
    return text;
}
int SendZero(void) { stub_send_zero(); return 0xF0; }
int SendTare(void) { stub_send_tare(NULL); return 0xF0; }
int OpenCashBox(void) { stub_record_text("cash_drawer.txt", "OPEN\n"); return 0x01; }
