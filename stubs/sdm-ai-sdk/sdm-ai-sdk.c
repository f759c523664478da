/* Stand-in for sdm-ai-sdk.dll (BaiLunSi recognition scale SDK), used by K.AiService.BaiLunSi.
 * Every call answers JSON in responseData and returns 0, or writes a message to error and returns -1.
 * The goods the "camera" sees are the lines "id,score,name" of sdm_ai_goods.txt in $SDM_AI_SDK_DIR (else
 * $KSTUB_DIR, else the current directory); without
 * that file the device counts as not connected. A feedback adds the taught goods to that file;
 * the calibration lives in sdm_ai_calib.txt, the activated shop in sdm_ai_shop.txt. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define GOODS_FILE "sdm_ai_goods.txt"
#define CALIB_FILE "sdm_ai_calib.txt"
#define SHOP_FILE "sdm_ai_shop.txt"
#define BACKUP_FILE "sdm_ai_backup.evo"

static char goods[65536];

static void stub_path(char *buf, size_t size, const char *name)
{
    const char *dir = getenv("SDM_AI_SDK_DIR");
    if (!dir || !*dir) dir = getenv("KSTUB_DIR");
    snprintf(buf, size, "%s/%s", (dir && *dir) ? dir : ".", name);
}

static void stub_record(const char *name, const void *data, size_t len)
{
    char path[1024];
    stub_path(path, sizeof path, name);
    FILE *f = fopen(path, "ab");
    if (!f) return;
    fwrite(data, 1, len, f);
    fclose(f);
}

static void stub_record_text(const char *name, const char *text)
{
    stub_record(name, text, strlen(text));
}

/* Reads the whole named file into buf (NUL-terminated); returns bytes read or -1. */
static long stub_read(const char *name, char *buf, size_t size)
{
    char path[1024];
    stub_path(path, sizeof path, name);
    FILE *f = fopen(path, "rb");
    if (!f) return -1;
    size_t n = fread(buf, 1, size - 1, f);
    fclose(f);
    buf[n] = 0;
    return (long)n;
}

static int fail(char *error, const char *msg)
{
    strcpy(error, msg);
    return -1;
}

static int ok(char *responseData, const char *json)
{
    strcpy(responseData, json);
    return 0;
}

/* Reads the integer after "key": in a flat JSON object; 0 when absent. */
static int json_int(const char *json, const char *key)
{
    char pattern[64];
    snprintf(pattern, sizeof pattern, "\"%s\":", key);
    const char *p = strstr(json, pattern);
    return p ? atoi(p + strlen(pattern)) : 0;
}

/* Copies the string after "key":" in a flat JSON object (no escapes); "" when absent. */
static void json_str(const char *json, const char *key, char *out, size_t size)
{
    char pattern[64];
    snprintf(pattern, sizeof pattern, "\"%s\":\"", key);
    const char *p = strstr(json, pattern);
    out[0] = 0;
    if (!p) return;
    p += strlen(pattern);
    size_t n = 0;
    while (p[n] && p[n] != '"' && n < size - 1) { out[n] = p[n]; n++; }
    out[n] = 0;
}

int get_result(char *responseData, char *error)
{
    if (stub_read(GOODS_FILE, goods, sizeof goods) < 0)
        return fail(error, "设备未连接");
    char *out = responseData;
    out += sprintf(out, "[");
    int first = 1;
    for (char *line = strtok(goods, "\r\n"); line; line = strtok(NULL, "\r\n"))
    {
        char *id = line, *score = strchr(line, ',');
        if (!score) continue;
        *score++ = 0;
        char *name = strchr(score, ',');
        if (name) *name++ = 0; else name = id;
        out += sprintf(out, "%s{\"id\":\"%s\",\"name\":\"%s\",\"score\":%s}", first ? "" : ",", id, name, score);
        first = 0;
    }
    sprintf(out, "]");
    return 0;
}

int result_feedback(const char *feedBackData, char *responseData, char *error)
{
    char id[128], name[256], line[512];
    json_str(feedBackData, "id", id, sizeof id);
    json_str(feedBackData, "name", name, sizeof name);
    if (!*id) return fail(error, "商品id不能为空");
    if (stub_read(GOODS_FILE, goods, sizeof goods) < 0)
        return fail(error, "设备未连接");
    snprintf(line, sizeof line, "%s,100,%s\n", id, name);
    stub_record_text(GOODS_FILE, line);
    return ok(responseData, "{\"result\":\"ok\"}");
}

int get_device_info(char *deviceInfo, char *error)
{
    char shop[128] = "";
    if (stub_read(GOODS_FILE, goods, sizeof goods) < 0)
        return fail(error, "设备未连接");
    stub_read(SHOP_FILE, shop, sizeof shop);
    sprintf(deviceInfo,
            "{\"sn_code\":\"SDM-STUB-0001\",\"branch_no\":\"%s\",\"branch_name\":\"\",\"firmware_version\":\"1.0\","
            "\"sdk_version\":\"1.0\",\"engine_version\":\"1.0\",\"sync_version\":\"1\",\"device_type\":\"stub\"}",
            shop);
    return 0;
}

int active_device(const char *shopId, char *responseData, char *error)
{
    char shop[128] = "";
    if (!shopId || !*shopId) return fail(error, "门店id格式错误");
    for (const char *p = shopId; *p; p++)
        if (*p < '0' || *p > '9') return fail(error, "门店id格式错误");
    if (stub_read(SHOP_FILE, shop, sizeof shop) > 0) return fail(error, "设备已经激活");
    stub_record_text(SHOP_FILE, shopId);
    return ok(responseData, "{\"result\":\"ok\"}");
}

int reset_device(char *responseData, char *error)
{
    char path[1024];
    (void)error;
    stub_path(path, sizeof path, SHOP_FILE);
    remove(path);
    return ok(responseData, "{\"result\":\"ok\"}");
}

int get_calib(char *responseData, char *error)
{
    char calib[256];
    (void)error;
    if (stub_read(CALIB_FILE, calib, sizeof calib) <= 0)
        strcpy(calib, "{\"left\":0,\"top\":0,\"width\":640,\"height\":480}");
    return ok(responseData, calib);
}

int set_calib(const char *calibInfo, char *responseData, char *error)
{
    char path[1024], calib[256];
    if (json_int(calibInfo, "width") <= 0 || json_int(calibInfo, "height") <= 0)
        return fail(error, "标定区域错误");
    snprintf(calib, sizeof calib, "{\"left\":%d,\"top\":%d,\"width\":%d,\"height\":%d}",
             json_int(calibInfo, "left"), json_int(calibInfo, "top"),
             json_int(calibInfo, "width"), json_int(calibInfo, "height"));
    stub_path(path, sizeof path, CALIB_FILE);
    remove(path);
    stub_record_text(CALIB_FILE, calib);
    return ok(responseData, "{\"result\":\"ok\"}");
}

/* A 1x1 grey PNG stands for the tray picture. */
int get_image(char *responseData, char *error)
{
    (void)error;
    return ok(responseData, "{\"image\":\"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNoAAAAggCBd81ytgAAAABJRU5ErkJggg==\"}");
}

int manual_sync(char *responseData, char *error)
{
    (void)error;
    return ok(responseData, "{\"result\":\"ok\"}");
}

/* The backup is a copy of the goods file, handed out as a file:// address. */
int backup(char *responseData, char *error)
{
    char path[1024];
    long n = stub_read(GOODS_FILE, goods, sizeof goods);
    if (n < 0) return fail(error, "设备未连接");
    stub_path(path, sizeof path, BACKUP_FILE);
    remove(path);
    stub_record(BACKUP_FILE, goods, (size_t)n);
    char full[4096];
    if (!realpath(path, full)) return fail(error, "导出失败");
    sprintf(responseData, "{\"filename\":\"file://%s\"}", full);
    return 0;
}

int restore(const char *filePath, char *responseData, char *error)
{
    char path[1024];
    FILE *f = fopen(filePath, "rb");
    if (!f) return fail(error, "文件不存在");
    size_t n = fread(goods, 1, sizeof goods - 1, f);
    fclose(f);
    stub_path(path, sizeof path, GOODS_FILE);
    remove(path);
    stub_record(GOODS_FILE, goods, n);
    return ok(responseData, "{\"result\":\"ok\"}");
}
