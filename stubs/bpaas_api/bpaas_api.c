/* Stand-in for bpaas_api.dll (Ant Group BPaaS / Alipay NFC "tap to pay" control box), used by
 * K.NfcService.AliPay through AbcpNative. abcp_init starts the service; abcp_start_service answers
 * the device-info query with a serial number and a cashier request ("show" and the like) with a
 * customer tap carrying a fixed payment code. Each request is appended to $KSTUB_DIR/nfc_service.txt. */
#include "../native_stub.h"

typedef void (*abcp_callback)(void *p_arg, int code, const char *sub_code, const char *sub_msg, const char *result);

static int started = 0;

static void record(const char *service_code, const char *json_param)
{
    stub_record_text("nfc_service.txt", service_code);
    stub_record_text("nfc_service.txt", " ");
    stub_record_text("nfc_service.txt", json_param ? json_param : "");
    stub_record_text("nfc_service.txt", "\n");
}

void abcp_init(void *p_arg, const char *app_id, const char *app_version, const char *json_param,
               abcp_callback on_process, abcp_callback on_finish)
{
    (void)app_id; (void)app_version; (void)on_process;
    record("init", json_param);
    started = 1;
    if (on_finish) on_finish(p_arg, 1000, "", "started", "{}");
}

void abcp_start_service(void *p_arg, const char *app_id, const char *service_code, const char *json_param,
                        abcp_callback on_process, abcp_callback on_finish)
{
    (void)app_id; (void)on_process;
    record(service_code, json_param);
    if (!on_finish) return;
    if (!started) { on_finish(p_arg, 2001, "NOT_INIT", "service not started", ""); return; }
    if (service_code && strcmp(service_code, "BPasSDeviceInfo") == 0)
        on_finish(p_arg, 1000, "", "", "{\"TraceId\":\"stub-trace-1\",\"Result\":{\"SN\":\"KSTUB-NFC-0001\"}}");
    else
        on_finish(p_arg, 1000, "", "", "{\"TraceId\":\"stub-trace-1\",\"Result\":{\"ExtInfo\":"
                  "\"{\\\"Code\\\":1000,\\\"Barcode\\\":\\\"286000000000000001\\\",\\\"CodeType\\\":\\\"nfccashier\\\"}\"}}");
}
