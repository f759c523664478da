/* Shared helpers of the native device stand-ins under stubs/ (not a vendor header).
 * The stand-ins keep their files in the directory named by the KSTUB_DIR environment
 * variable, or in the current directory when it is not set. */
#ifndef NATIVE_STUB_H
#define NATIVE_STUB_H

#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static inline void stub_path(char *buf, size_t size, const char *name)
{
    const char *dir = getenv("KSTUB_DIR");
    snprintf(buf, size, "%s/%s", (dir && *dir) ? dir : ".", name);
}

/* Appends len bytes to the named file (what a printer or drawer received). */
static inline void stub_record(const char *name, const void *data, size_t len)
{
    char path[1024];
    stub_path(path, sizeof path, name);
    FILE *f = fopen(path, "ab");
    if (!f) return;
    fwrite(data, 1, len, f);
    fclose(f);
}

static inline void stub_record_text(const char *name, const char *text)
{
    if (text) stub_record(name, text, strlen(text));
}

/* Reads the whole named file into buf (NUL-terminated); returns bytes read or -1. */
static inline long stub_read(const char *name, char *buf, size_t size)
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

/* ---- scale: the gross weight (kg) is read from scale_weight.txt on every reading;
 *      zero and tare are kept here and act on it. ---- */
static double stub_zero __attribute__((unused)) = 0, stub_tare __attribute__((unused)) = 0;

static inline double stub_gross(void)
{
    char buf[64];
    if (stub_read("scale_weight.txt", buf, sizeof buf) < 0) return 0;
    return atof(buf);
}

static inline double stub_net(void) { return stub_gross() - stub_zero - stub_tare; }

static inline void stub_send_zero(void) { stub_zero = stub_gross() - stub_tare; }

/* A tare value given as text is taken as the tare; without one the current load is tared. */
static inline void stub_send_tare(const char *rbuf)
{
    if (rbuf && *rbuf) stub_tare = atof(rbuf);
    else stub_tare = stub_gross() - stub_zero;
}

/* Fixed reading layout: status byte (1 stable, 2 at zero, 4 tare held), net weight text in
 * bytes 1-7, a separator at 8, tare text in bytes 9-15. */
static inline int stub_read_standard(unsigned char *str)
{
    char text[32];
    double net = stub_net();
    unsigned char status = 1;
    if (net > -0.0005 && net < 0.0005) status |= 2;
    if (stub_tare != 0) status |= 4;
    snprintf(text, sizeof text, "%7.3f,%7.3f", net, stub_tare);
    str[0] = status;
    memcpy(str + 1, text, 15);
    return 0xF0;
}

#endif
