/* Stand-in for sdm-ai-sdk.dll (BaiLunSi recognition scale SDK), used by K.AiService.BaiLunSi; it reports not activated.
 * Every call writes a message to error and returns -1 (the SDK's failure convention): there is no licence behind
 * the stand-in, so the device is not activated, binding it to a shop (active_device) is refused, and recognition,
 * feedback, calibration, pictures, sync, backup and restore all answer "设备未激活". */
#include <string.h>

static int not_activated(char *error)
{
    strcpy(error, "设备未激活");
    return -1;
}

int active_device(const char *shopId, char *responseData, char *error)
{
    (void)shopId; (void)responseData;
    strcpy(error, "设备激活失败");
    return -1;
}

int get_result(char *responseData, char *error) { (void)responseData; return not_activated(error); }
int result_feedback(const char *feedBackData, char *responseData, char *error) { (void)feedBackData; (void)responseData; return not_activated(error); }
int get_device_info(char *deviceInfo, char *error) { (void)deviceInfo; return not_activated(error); }
int reset_device(char *responseData, char *error) { (void)responseData; return not_activated(error); }
int get_calib(char *responseData, char *error) { (void)responseData; return not_activated(error); }
int set_calib(const char *calibInfo, char *responseData, char *error) { (void)calibInfo; (void)responseData; return not_activated(error); }
int get_image(char *responseData, char *error) { (void)responseData; return not_activated(error); }
int manual_sync(char *responseData, char *error) { (void)responseData; return not_activated(error); }
int backup(char *responseData, char *error) { (void)responseData; return not_activated(error); }
int restore(const char *filePath, char *responseData, char *error) { (void)filePath; (void)responseData; return not_activated(error); }
