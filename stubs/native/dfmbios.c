/*
 * Stand-in for the BIOS interface library dfmbios64.dll (a device's firmware, not rebuilt).
 * Built with gcc into a shared object named dfmbios64.dll beside IXVEVO.CMSLHelper.dll (see Native.targets).
 * It exports the entry points that IXVEVO.CMSLHelper declares, with its packed layouts, and keeps the
 * BIOS state in the file dfmbios.state under the folder that IXVEVO_BIOS_STATE names: a set is read
 * back by the matching get. Opaque payloads are this stand-in's own: a declared payload struct must
 * fit in the data given (a signature may follow it; it is not checked), and the get_*_opaque calls
 * build the blobs that the matching set_*_opaque calls read.
 * Strings: CharSet.Unicode is UTF-16, CharSet.Ansi is UTF-8 here; BOOL is 4 bytes.
 * Return values: 0 success, else a Win32 error code; extended_result gets errno on file errors.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_PATH_NOT_FOUND 3
#define ERROR_INVALID_DATA 13
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122

typedef uint16_t char16;
typedef char16 *BSTR;

#pragma pack(push, 1)
typedef struct { uint8_t raw[4096]; } opaque4096_t;
typedef struct {
    uint8_t state, subsystem_version[2];
    uint16_t reserved;
    uint32_t features_in_use, arp_counter;
    uint8_t kek_mod[256], sk_mod[256];
} provisioning_data_t;
typedef struct { uint32_t counter; uint8_t mod[256]; } sk_provisioning_payload_t;
typedef struct { uint8_t day_of_week, hour, minute, window_size; } surerecover_schedule_data_t;
typedef struct {
    uint8_t subsystem_version[2];
    uint32_t nonce, os_flags, re_flags;
    surerecover_schedule_data_t schedule;
    uint32_t flags;
    uint16_t image_failover, agent_failover;
} surerecover_state_t;
typedef struct { uint32_t arp_counter, bios_trigger_flags, re_trigger_flags; uint8_t reserved[256]; } surerecover_trigger_payload_t;
typedef struct { uint32_t nonce; surerecover_schedule_data_t schedule; } surerecover_schedule_data_payload_t;
typedef struct { uint32_t arp_counter, os_flags, re_flags; } surerecover_configuration_payload_t;
typedef struct { uint16_t version; BSTR username; BSTR url; } surerecover_failover_configuration_t;
typedef struct {
    uint8_t subsystem_version[2];
    uint32_t activation_state, flags, capabilities, max_manifest_size, command_counter, config_flags;
    BSTR manifest;
    uint32_t manifest_size, manifest_was_retrieved;
} surerun_state_t;
typedef struct { uint32_t counter; uint16_t total_size; uint8_t hash[32]; } surerun_manifestinfo_payload_t;
typedef struct { uint8_t status, visibility, capabilities; } sureview_state_t;
typedef opaque4096_t arr4k_t;
/* header of this stand-in's sure-recover provisioning and failover blobs; ANSI strings follow */
typedef struct { uint32_t nonce; uint16_t version; uint8_t index; uint32_t ok_size; } osr_blob_t;
#pragma pack(pop)

_Static_assert(sizeof(provisioning_data_t) == 525, "layout");
_Static_assert(sizeof(surerecover_trigger_payload_t) == 268, "layout");
_Static_assert(sizeof(surerun_manifestinfo_payload_t) == 38, "layout");

#define MAX_FAILOVER 4
typedef struct { uint16_t version; char username[256], url[1024]; } failover_t;

/* what the BIOS keeps, as written to the state file */
typedef struct {
    provisioning_data_t sp;
    surerecover_state_t osr;
    failover_t failover[MAX_FAILOVER];
    uint32_t bios_trigger_flags, re_trigger_flags;
    uint32_t sr_activation_state, sr_command_counter, sr_manifest_size;
    uint8_t sr_manifest[65535];
    sureview_state_t sv;
} bios_state_t;

static bios_state_t st;

static int state_path(char *path, size_t size)
{
    const char *dir = getenv("IXVEVO_BIOS_STATE");
    if (!dir || !*dir) return ERROR_PATH_NOT_FOUND;
    snprintf(path, size, "%s/dfmbios.state", dir);
    return 0;
}

static int load(int *extended_result)
{
    char path[4096];
    int rc = state_path(path, sizeof path);
    if (rc) return rc;
    memset(&st, 0, sizeof st);
    FILE *f = fopen(path, "rb");
    if (!f) {
        if (errno != ENOENT) { *extended_result = errno; return ERROR_PATH_NOT_FOUND; }
        st.sp.subsystem_version[0] = st.osr.subsystem_version[0] = 1;
        st.osr.image_failover = MAX_FAILOVER;
        st.sv.status = 255; /* sureview_off */
        return 0;
    }
    size_t n = fread(&st, 1, sizeof st, f);
    fclose(f);
    if (n != sizeof st) return ERROR_INVALID_DATA;
    return 0;
}

static int save(int *extended_result)
{
    char path[4096];
    int rc = state_path(path, sizeof path);
    if (rc) return rc;
    FILE *f = fopen(path, "wb");
    if (!f || fwrite(&st, 1, sizeof st, f) != sizeof st) {
        *extended_result = errno;
        if (f) fclose(f);
        return ERROR_PATH_NOT_FOUND;
    }
    fclose(f);
    return 0;
}

/* A BSTR as .NET on Unix frees it (Marshal.FreeBSTR): malloc'd block, string at block + sizeof(void*),
   byte length in the 4 bytes before the string, UTF-16 NUL after it. */
static BSTR bstr_alloc(const char16 *s, uint32_t nbytes)
{
    char *block = calloc(1, sizeof(void *) + nbytes + sizeof(char16));
    if (!block) return NULL;
    char *p = block + sizeof(void *);
    ((uint32_t *)p)[-1] = nbytes;
    memcpy(p, s, nbytes);
    return (BSTR)p;
}

static void bstr_free(BSTR b)
{
    if (b) free((char *)b - sizeof(void *));
}

static BSTR bstr_from_utf8(const char *s)
{
    size_t n = strlen(s), len = 0;
    char16 *w = malloc((n + 1) * sizeof(char16));
    if (!w) return NULL;
    for (const unsigned char *p = (const unsigned char *)s; *p;) {
        uint32_t c = *p++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (more) c &= 0x3F >> more;
        for (; more && (*p & 0xC0) == 0x80; more--) c = (c << 6) | (*p++ & 0x3F);
        if (c >= 0x10000) { c -= 0x10000; w[len++] = 0xD800 | (c >> 10); c = 0xDC00 | (c & 0x3FF); }
        w[len++] = (char16)c;
    }
    BSTR b = bstr_alloc(w, (uint32_t)(len * sizeof(char16)));
    free(w);
    return b;
}

static void utf16_to_utf8(const char16 *w, char *out, size_t size)
{
    size_t n = 0;
    for (; *w && n + 4 < size; w++) {
        uint32_t c = *w;
        if (c >= 0xD800 && c < 0xDC00 && w[1] >= 0xDC00 && w[1] < 0xE000) c = 0x10000 + ((c - 0xD800) << 10) + (*++w - 0xDC00);
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = 0xC0 | (c >> 6); out[n++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { out[n++] = 0xE0 | (c >> 12); out[n++] = 0x80 | ((c >> 6) & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
        else { out[n++] = 0xF0 | (c >> 18); out[n++] = 0x80 | ((c >> 12) & 0x3F); out[n++] = 0x80 | ((c >> 6) & 0x3F); out[n++] = 0x80 | (c & 0x3F); }
    }
    out[n] = 0;
}

/* how a call begins: its output and extended result must be given; that is cleared and the state loaded */
static int begin(const void *out, int *extended_result)
{
    if (!out || !extended_result) return ERROR_INVALID_PARAMETER;
    *extended_result = 0;
    return load(extended_result);
}

/* the call's payload: data must hold at least `size` bytes */
#define PAYLOAD(size) \
    if (data_size < (int)(size)) return ERROR_INVALID_PARAMETER; \
    int rc = begin(data, extended_result); \
    if (rc) return rc

/* ---- secure platform ---- */

EXPORT int sp_get_provisioning(provisioning_data_t *data, int *extended_result)
{
    int rc = begin(data, extended_result);
    if (!rc) *data = st.sp;
    return rc;
}

/* The endorsement key blob of this stand-in: the key (its modulus) as given; the password is not kept. */
EXPORT int sp_get_ek_opaque(const uint8_t *key, int key_length, const char16 *password, int password_length,
                            opaque4096_t *data, int *data_len, int *extended_result)
{
    if (!key || key_length <= 0 || !data || !data_len || !extended_result) return ERROR_INVALID_PARAMETER;
    if (key_length > (int)sizeof data->raw) return ERROR_INSUFFICIENT_BUFFER;
    *extended_result = 0;
    memcpy(data->raw, key, key_length);
    *data_len = key_length;
    return 0;
}

EXPORT int sp_set_ek_opaque(const uint8_t *data, int data_size, int *extended_result)
{
    PAYLOAD(sizeof st.sp.kek_mod);
    memcpy(st.sp.kek_mod, data, sizeof st.sp.kek_mod);
    st.sp.state = 2; /* ProvisioningInProgress until the signing key comes */
    return save(extended_result);
}

EXPORT int sp_set_sk_opaque(const uint8_t *data, int data_size, int *extended_result)
{
    PAYLOAD(sizeof(sk_provisioning_payload_t));
    const sk_provisioning_payload_t *p = (const void *)data;
    st.sp.arp_counter = p->counter;
    memcpy(st.sp.sk_mod, p->mod, sizeof p->mod);
    st.sp.state = 1; /* Provisioned */
    return save(extended_result);
}

/* ---- sure recover ---- */

EXPORT int sp_get_osr_state(surerecover_state_t *data, int *extended_result)
{
    int rc = begin(data, extended_result);
    if (!rc) *data = st.osr;
    return rc;
}

EXPORT int sp_get_osr_failover(int agent, uint8_t index, surerecover_failover_configuration_t *data, int *extended_result)
{
    int rc = begin(data, extended_result);
    if (rc) return rc;
    if (index >= (agent ? st.osr.agent_failover : st.osr.image_failover)) return ERROR_INVALID_PARAMETER;
    bstr_free(data->username);
    bstr_free(data->url);
    data->version = st.failover[index].version;
    data->username = bstr_from_utf8(st.failover[index].username);
    data->url = bstr_from_utf8(st.failover[index].url);
    return 0;
}

static int osr_blob(uint32_t nonce, uint16_t version, uint8_t index, const uint8_t *ok, uint32_t ok_size,
                    const char *username, const char *password, const char *url,
                    opaque4096_t *data, int *data_len, int *extended_result)
{
    if (!data || !data_len || !extended_result || (ok_size && !ok)) return ERROR_INVALID_PARAMETER;
    const char *strings[] = { username ? username : "", password ? password : "", url ? url : "" };
    osr_blob_t h = { nonce, version, index, ok_size };
    size_t n = sizeof h + ok_size;
    for (int i = 0; i < 3; i++) n += strlen(strings[i]) + 1;
    if (n > sizeof data->raw) return ERROR_INSUFFICIENT_BUFFER;
    *extended_result = 0;
    uint8_t *p = data->raw;
    memcpy(p, &h, sizeof h);
    p += sizeof h;
    if (ok_size) memcpy(p, ok, ok_size);
    p += ok_size;
    for (int i = 0; i < 3; i++) { size_t l = strlen(strings[i]) + 1; memcpy(p, strings[i], l); p += l; }
    *data_len = (int)n;
    return 0;
}

/* reads a blob that osr_blob built (its callers checked for the header); strings[] point into data */
static int read_osr_blob(const uint8_t *data, int data_size, osr_blob_t *h, const char *strings[3])
{
    memcpy(h, data, sizeof *h);
    size_t at = sizeof *h + h->ok_size;
    for (int i = 0; i < 3; i++) {
        const char *end = at < (size_t)data_size ? memchr(data + at, 0, data_size - at) : NULL;
        if (!end) return ERROR_INVALID_DATA;
        strings[i] = (const char *)data + at;
        at = end - (const char *)data + 1;
    }
    return 0;
}

EXPORT int sp_get_osr_provisioning_opaque(uint32_t nonce, uint16_t version, const uint8_t *ok, uint32_t ok_size,
                                          const char *username, const char *password, const char *url,
                                          opaque4096_t *data, int *data_len, int *extended_result)
{
    return osr_blob(nonce, version, 0, ok, ok_size, username, password, url, data, data_len, extended_result);
}

EXPORT int sp_get_osr_failover_opaque(uint32_t nonce, uint16_t version, uint8_t index,
                                      const char *username, const char *password, const char *url,
                                      opaque4096_t *data, int *data_len, int *extended_result)
{
    return osr_blob(nonce, version, index, NULL, 0, username, password, url, data, data_len, extended_result);
}

/* the image's location has no get here; the BIOS keeps the payload's nonce */
EXPORT int sp_set_osr_os_opaque(const uint8_t *data, int data_size, int *extended_result)
{
    PAYLOAD(sizeof(osr_blob_t));
    osr_blob_t h;
    const char *s[3];
    if ((rc = read_osr_blob(data, data_size, &h, s))) return rc;
    st.osr.nonce = h.nonce;
    return save(extended_result);
}

EXPORT int sp_set_osr_re_opaque(const uint8_t *data, int data_size, int *extended_result)
{
    return sp_set_osr_os_opaque(data, data_size, extended_result);
}

EXPORT int sp_set_failover_os_opaque(const uint8_t *data, int data_size, int *extended_result)
{
    PAYLOAD(sizeof(osr_blob_t));
    osr_blob_t h;
    const char *s[3];
    if ((rc = read_osr_blob(data, data_size, &h, s))) return rc;
    if (h.index >= st.osr.image_failover) return ERROR_INVALID_PARAMETER;
    failover_t *f = &st.failover[h.index];
    f->version = h.version;
    snprintf(f->username, sizeof f->username, "%s", s[0]);
    snprintf(f->url, sizeof f->url, "%s", s[2]);
    st.osr.nonce = h.nonce;
    return save(extended_result);
}

EXPORT int sp_set_osr_deprovision_opaque(const uint8_t *data, int data_size, int *extended_result)
{
    PAYLOAD(1);
    uint16_t image = st.osr.image_failover;
    uint8_t version[2] = { st.osr.subsystem_version[0], st.osr.subsystem_version[1] };
    memset(&st.osr, 0, sizeof st.osr);
    memset(st.failover, 0, sizeof st.failover);
    memcpy(st.osr.subsystem_version, version, 2);
    st.osr.image_failover = image;
    return save(extended_result);
}

EXPORT int sp_set_osr_schedule_opaque(const uint8_t *data, int data_size, int *extended_result)
{
    PAYLOAD(sizeof(surerecover_schedule_data_payload_t));
    const surerecover_schedule_data_payload_t *p = (const void *)data;
    st.osr.nonce = p->nonce;
    st.osr.schedule = p->schedule;
    return save(extended_result);
}

EXPORT int sp_set_osr_configuration_opaque(const uint8_t *data, int data_size, int *extended_result)
{
    PAYLOAD(sizeof(surerecover_configuration_payload_t));
    const surerecover_configuration_payload_t *p = (const void *)data;
    st.sp.arp_counter = p->arp_counter;
    st.osr.os_flags = p->os_flags;
    st.osr.re_flags = p->re_flags;
    return save(extended_result);
}

EXPORT int sp_set_osr_trigger_opaque(const uint8_t *data, int data_size, int *extended_result)
{
    PAYLOAD(sizeof(surerecover_trigger_payload_t));
    const surerecover_trigger_payload_t *p = (const void *)data;
    st.sp.arp_counter = p->arp_counter;
    st.bios_trigger_flags = p->bios_trigger_flags;
    st.re_trigger_flags = p->re_trigger_flags;
    return save(extended_result);
}

/* the service event is taken as given; the stand-in has nothing to keep of it */
EXPORT int sp_osr_raise_service_event_opaque(const uint8_t *data, int data_size, int *extended_result)
{
    PAYLOAD(1);
    return 0;
}

/* ---- sure run ---- */

EXPORT int sp_get_sr_state(surerun_state_t *data, int *extended_result, int include_manifest)
{
    int rc = begin(data, extended_result);
    if (rc) return rc;
    bstr_free(data->manifest);
    memset(data, 0, sizeof *data);
    data->subsystem_version[0] = 1;
    data->activation_state = st.sr_activation_state;
    data->max_manifest_size = sizeof st.sr_manifest;
    data->command_counter = st.sr_command_counter;
    data->manifest_size = st.sr_manifest_size;
    if (include_manifest && st.sr_manifest_size) {
        data->manifest = bstr_alloc((const char16 *)st.sr_manifest, st.sr_manifest_size);
        data->manifest_was_retrieved = 1;
    }
    return 0;
}

/* the manifest info payload, then the manifest's total_size bytes */
EXPORT int sp_set_sr_manifest_opaque(const uint8_t *data, int data_size, int *extended_result)
{
    PAYLOAD(sizeof(surerun_manifestinfo_payload_t));
    const surerun_manifestinfo_payload_t *p = (const void *)data;
    if (data_size < (int)(sizeof *p + p->total_size)) return ERROR_INVALID_PARAMETER;
    st.sr_command_counter = p->counter;
    st.sr_manifest_size = p->total_size;
    memcpy(st.sr_manifest, data + sizeof *p, p->total_size);
    st.sr_activation_state = p->total_size ? 1 : 4; /* Activated, or ActivatedNoManifest */
    return save(extended_result);
}

/* ---- sure view ---- */

EXPORT int get_sureview_state(sureview_state_t *data, int *extended_result)
{
    int rc = begin(data, extended_result);
    if (!rc) *data = st.sv;
    return rc;
}

EXPORT int set_sureview_state(uint8_t on, uint8_t visibility, int *extended_result)
{
    if (!extended_result || on > 2) return ERROR_INVALID_PARAMETER;
    *extended_result = 0;
    int rc = load(extended_result);
    if (rc) return rc;
    st.sv.status = on ? 254 : 255; /* sureview_on : sureview_off */
    st.sv.visibility = visibility;
    return save(extended_result);
}

/* ---- PEM ---- */

static int b64(int c)
{
    return c >= 'A' && c <= 'Z' ? c - 'A' : c >= 'a' && c <= 'z' ? c - 'a' + 26 : c >= '0' && c <= '9' ? c - '0' + 52
         : c == '+' ? 62 : c == '/' ? 63 : -1;
}

/* DER: reads a tag and length at *p, returns the content and moves *p past it */
static const uint8_t *der(const uint8_t **p, const uint8_t *end, uint8_t *tag, size_t *len)
{
    if (end - *p < 2) return NULL;
    *tag = *(*p)++;
    size_t l = *(*p)++;
    if (l & 0x80) {
        int n = l & 0x7F;
        if (n > 4 || end - *p < n) return NULL;
        for (l = 0; n--;) l = (l << 8) | *(*p)++;
    }
    if ((size_t)(end - *p) < l) return NULL;
    const uint8_t *c = *p;
    *p += l;
    *len = l;
    return c;
}

/* finds the RSA public key: the first SEQUENCE of exactly two INTEGERs, the first a modulus of at
   least 512 bits, searched through nested SEQUENCEs and BIT STRINGs (public key, RSA public key,
   certificate) */
static int find_rsa(const uint8_t *p, const uint8_t *end, const uint8_t **n, size_t *nlen, const uint8_t **e, size_t *elen)
{
    while (p < end) {
        uint8_t tag, t1, t2;
        size_t len;
        const uint8_t *c = der(&p, end, &tag, &len);
        if (!c) return 0;
        if (tag == 0x30) {
            const uint8_t *q = c, *qe = c + len;
            const uint8_t *a = der(&q, qe, &t1, nlen), *b = a ? der(&q, qe, &t2, elen) : NULL;
            if (b && q == qe && t1 == 0x02 && t2 == 0x02 && *nlen >= 64) { *n = a; *e = b; return 1; }
            if (find_rsa(c, qe, n, nlen, e, elen)) return 1;
        } else if (tag == 0x03 && len > 1 && c[0] == 0) {
            if (find_rsa(c + 1, c + len, n, nlen, e, elen)) return 1;
        }
    }
    return 0;
}

EXPORT int get_public_key_from_pem(const char16 *file, arr4k_t *modulus, uint32_t *modulus_size, uint32_t *exponent)
{
    if (!file || !modulus || !modulus_size || !exponent) return ERROR_INVALID_PARAMETER;
    char path[4096];
    utf16_to_utf8(file, path, sizeof path);
    FILE *f = fopen(path, "rb");
    if (!f) return ERROR_FILE_NOT_FOUND;
    static char text[65536];
    size_t size = fread(text, 1, sizeof text - 1, f);
    fclose(f);
    text[size] = 0;
    char *begin = strstr(text, "-----BEGIN");
    char *body = begin ? strstr(begin + 10, "-----") : NULL;
    char *stop = body ? strstr(body + 5, "-----END") : NULL;
    if (!stop) return ERROR_INVALID_DATA;
    static uint8_t bin[49152];
    size_t n = 0;
    uint32_t acc = 0;
    int bits = 0;
    for (char *c = body + 5; c < stop; c++) {
        int v = b64((unsigned char)*c);
        if (v < 0) continue;
        acc = (acc << 6) | v;
        if ((bits += 6) >= 8) bin[n++] = (uint8_t)(acc >> (bits -= 8));
    }
    const uint8_t *mod, *exp;
    size_t mlen, elen;
    if (!find_rsa(bin, bin + n, &mod, &mlen, &exp, &elen)) return ERROR_INVALID_DATA;
    while (mlen > 1 && *mod == 0) { mod++; mlen--; }
    if (mlen > sizeof modulus->raw || elen > 4) return ERROR_INVALID_DATA;
    memcpy(modulus->raw, mod, mlen);
    *modulus_size = (uint32_t)mlen;
    *exponent = 0;
    for (size_t i = 0; i < elen; i++) *exponent = (*exponent << 8) | exp[i];
    return 0;
}
