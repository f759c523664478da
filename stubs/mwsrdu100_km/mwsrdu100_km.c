/* Stand-in for mwsrdu100_km.dll (Mingwah USB_RD U100 reader with an SLE4442 card), used by
 * Km_CardLibrary.KmCardAll.KmCardMHrdu100. The card in the reader is $KSTUB_DIR/ic_card.txt:
 * its text is the card memory from offset 32 on (no file = no card). The card PIN starts as
 * ff ff ff with 3 tries; writes go back to the file. */
#include "../native_stub.h"

#define CARD_SIZE 256
#define CARD_DATA 32

static unsigned char pin[3] = { 0xff, 0xff, 0xff };
static short tries = 3;
static int unlocked = 0;

static int card_present(void)
{
    char buf[8];
    return stub_read("ic_card.txt", buf, sizeof buf) >= 0;
}

/* Unwritten card bytes read as 'F'. */
static int card_load(unsigned char *mem)
{
    char text[CARD_SIZE];
    memset(mem, 'F', CARD_SIZE);
    long n = stub_read("ic_card.txt", text, sizeof text - CARD_DATA + 1);
    if (n < 0) return -1;
    memcpy(mem + CARD_DATA, text, (size_t)n);
    return 0;
}

static void card_save(const unsigned char *mem)
{
    char path[1024];
    size_t n = CARD_SIZE - CARD_DATA;
    while (n > 0 && mem[CARD_DATA + n - 1] == 'F') n--;
    stub_path(path, sizeof path, "ic_card.txt");
    FILE *f = fopen(path, "wb");
    if (!f) return;
    fwrite(mem + CARD_DATA, 1, n, f);
    fclose(f);
}

int ic_usbinit(void) { return 1; }
short ic_exit(int icdev) { (void)icdev; unlocked = 0; return 0; }
short dv_beep(int icdev, short time) { (void)icdev; (void)time; return 0; }

/* number: 1 with a card in the reader, 0 without. */
short get_status(int icdev, short *number)
{
    if (icdev <= 0) return -1;
    *number = card_present() ? 1 : 0;
    return 0;
}

short chk_4442(int icdev) { (void)icdev; return card_present() ? 0 : -1; }

short rsct_4442(int icdev, short *counter)
{
    (void)icdev;
    if (!card_present()) return -1;
    *counter = tries;
    return 0;
}

short csc_4442(int icdev, short len, unsigned char *p)
{
    (void)icdev;
    if (!card_present() || tries == 0) return -1;
    if (len == 3 && memcmp(p, pin, 3) == 0) { tries = 3; unlocked = 1; return 0; }
    tries--;
    return -1;
}

short wsc_4442(int icdev, short len, unsigned char *p)
{
    (void)icdev;
    if (!unlocked || len != 3) return -1;
    memcpy(pin, p, 3);
    return 0;
}

short srd_4442(int icdev, short offset, short len, unsigned char *r)
{
    unsigned char mem[CARD_SIZE];
    (void)icdev;
    if (offset < 0 || len < 0 || offset + len > CARD_SIZE || card_load(mem) != 0) return -1;
    memcpy(r, mem + offset, (size_t)len);
    return 0;
}

short swr_4442(int icdev, short offset, short len, unsigned char *w)
{
    unsigned char mem[CARD_SIZE];
    (void)icdev;
    if (!unlocked || offset < CARD_DATA || len < 0 || offset + len > CARD_SIZE || card_load(mem) != 0) return -1;
    memcpy(mem + offset, w, (size_t)len);
    card_save(mem);
    return 0;
}

/* length ASCII hex characters become length/2 bytes. */
short asc_hex(unsigned char *asc, unsigned char *hex, int length)
{
    for (int i = 0; i + 1 < length; i += 2)
    {
        char pair[3] = { (char)asc[i], (char)asc[i + 1], 0 };
        hex[i / 2] = (unsigned char)strtol(pair, NULL, 16);
    }
    return 0;
}
