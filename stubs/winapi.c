/*
 * Stand-in for the Windows DLLs c7 calls through P/Invoke (winmm, user32, advapi32, kernel32,
 * shell32, iphlpapi) off Windows. c7.exe.config maps those names to libwinapi.so, which the build
 * makes from this file. Only the entry points c7 calls are here.
 *
 * - mciSendStringW keeps each alias's state from its commands (open: stopped, play: playing,
 *   stop: stopped, close: gone); "status <alias> mode" answers that state, an unknown alias gets
 *   an MCI error code. No sound is played.
 * - FlashWindow, SetForegroundWindow, SendMessageW, ExitWindowsEx and the token calls do nothing
 *   to the machine; ExitWindowsEx never shuts it down.
 * - ExtractIconExW and SHGetFileInfoW find no icons.
 * - SendARP answers from /proc/net/arp.
 * Each call writes one line to standard error naming itself and its arguments.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <pthread.h>

typedef uint16_t WCHAR;
typedef int32_t BOOL;

/* Windows' wide strings are UTF-16; the log and the MCI parser use UTF-8. */
static char *u8(const WCHAR *w)
{
	size_t n = 0, i, o = 0;
	char *s;
	if (!w)
		return strdup("(null)");
	while (w[n])
		n++;
	s = malloc(n * 3 + 1);
	for (i = 0; i < n; i++) {
		uint32_t c = w[i];
		if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && w[i + 1] >= 0xDC00 && w[i + 1] < 0xE000) {
			c = 0x10000 + ((c - 0xD800) << 10) + (w[i + 1] - 0xDC00);
			i++;
		}
		if (c < 0x80)
			s[o++] = (char)c;
		else if (c < 0x800) {
			s[o++] = (char)(0xC0 | c >> 6);
			s[o++] = (char)(0x80 | (c & 0x3F));
		} else if (c < 0x10000) {
			s[o++] = (char)(0xE0 | c >> 12);
			s[o++] = (char)(0x80 | (c >> 6 & 0x3F));
			s[o++] = (char)(0x80 | (c & 0x3F));
		} else {
			s[o++] = (char)(0xF0 | c >> 18);
			s[o++] = (char)(0x80 | (c >> 12 & 0x3F));
			s[o++] = (char)(0x80 | (c >> 6 & 0x3F));
			s[o++] = (char)(0x80 | (c & 0x3F));
		}
	}
	s[o] = 0;
	return s;
}

/* ---- winmm ---------------------------------------------------------------------------------- */

#define MCIERR_INVALID_DEVICE_NAME 263
#define MCIERR_UNRECOGNIZED_COMMAND 261
#define MCIERR_DUPLICATE_ALIAS 289
#define MCIERR_PARAM_OVERFLOW 299
#define MCIERR_MISSING_DEVICE_NAME 304

struct alias {
	char *name;
	const char *mode;
	struct alias *next;
};
static struct alias *aliases;
static pthread_mutex_t mci_lock = PTHREAD_MUTEX_INITIALIZER;

/* Next word of *p, or a "quoted string" without its quotes; NULL at the end. */
static char *word(char **p)
{
	char *s = *p, *b;
	while (*s == ' ' || *s == '\t')
		s++;
	if (!*s)
		return NULL;
	if (*s == '"') {
		b = ++s;
		while (*s && *s != '"')
			s++;
	} else {
		b = s;
		while (*s && *s != ' ' && *s != '\t')
			s++;
	}
	if (*s)
		*s++ = 0;
	*p = s;
	return b;
}

static struct alias **find(const char *name)
{
	struct alias **a;
	for (a = &aliases; *a; a = &(*a)->next)
		if (!strcasecmp((*a)->name, name))
			return a;
	return a;
}

static int mci(char *cmd, WCHAR *ret, int len)
{
	char *p = cmd, *verb = word(&p), *dev, *w, *name;
	struct alias **a, *n;
	if (!verb)
		return MCIERR_UNRECOGNIZED_COMMAND;
	dev = word(&p);
	if (!dev)
		return MCIERR_MISSING_DEVICE_NAME;
	if (!strcasecmp(verb, "open")) {
		name = dev;
		while ((w = word(&p)))
			if (!strcasecmp(w, "alias") && (w = word(&p)))
				name = w;
		if (*find(name))
			return MCIERR_DUPLICATE_ALIAS;
		n = malloc(sizeof *n);
		n->name = strdup(name);
		n->mode = "stopped";
		n->next = NULL;
		*find(name) = n;
		return 0;
	}
	a = find(dev);
	if (!*a)
		return MCIERR_INVALID_DEVICE_NAME;
	if (!strcasecmp(verb, "play"))
		(*a)->mode = "playing";
	else if (!strcasecmp(verb, "stop"))
		(*a)->mode = "stopped";
	else if (!strcasecmp(verb, "close")) {
		n = *a;
		*a = n->next;
		free(n->name);
		free(n);
	} else if (!strcasecmp(verb, "status")) {
		w = word(&p);
		if (!w || strcasecmp(w, "mode"))
			return MCIERR_UNRECOGNIZED_COMMAND;
		if (ret) {
			size_t i, l = strlen((*a)->mode);
			if ((int)l >= len)
				return MCIERR_PARAM_OVERFLOW;
			for (i = 0; i <= l; i++)
				ret[i] = (WCHAR)(*a)->mode[i];
		}
	} else if (strcasecmp(verb, "setaudio"))
		return MCIERR_UNRECOGNIZED_COMMAND;
	return 0;
}

uint32_t mciSendStringW(const WCHAR *command, WCHAR *ret, int len, void *callback)
{
	char *s = u8(command), *c = strdup(s), *a = NULL;
	int r;
	pthread_mutex_lock(&mci_lock);
	r = mci(c, ret, len);
	pthread_mutex_unlock(&mci_lock);
	if (ret && len > 0 && r)
		ret[0] = 0;
	if (ret && !r)
		a = u8(ret);
	fprintf(stderr, "winapi: mciSendStringW(\"%s\", len %d, callback %p) = %d%s%s\n", s, len, callback, r,
		a ? " -> " : "", a ? a : "");
	free(a);
	free(s);
	free(c);
	return (uint32_t)r;
}

/* ---- user32 --------------------------------------------------------------------------------- */

BOOL FlashWindow(void *hwnd, BOOL invert)
{
	fprintf(stderr, "winapi: FlashWindow(%p, %d) = 1\n", hwnd, invert);
	return 1;
}

BOOL SetForegroundWindow(void *hwnd)
{
	fprintf(stderr, "winapi: SetForegroundWindow(%p) = 1\n", hwnd);
	return 1;
}

intptr_t SendMessageW(void *hwnd, int32_t msg, intptr_t wparam, intptr_t lparam)
{
	fprintf(stderr, "winapi: SendMessageW(%p, 0x%04X, 0x%lX, 0x%lX) = 0\n", hwnd, (unsigned)msg,
		(unsigned long)wparam, (unsigned long)lparam);
	return 0;
}

/* Logs the request only: this stand-in never logs off, shuts down or reboots the machine. */
BOOL ExitWindowsEx(uint32_t flags, int32_t reason)
{
	fprintf(stderr, "winapi: ExitWindowsEx(0x%X, 0x%X) = 1 (nothing done)\n", flags, (unsigned)reason);
	return 1;
}

BOOL DestroyIcon(void *icon)
{
	fprintf(stderr, "winapi: DestroyIcon(%p) = 1\n", icon);
	return 1;
}

/* ---- kernel32, advapi32 --------------------------------------------------------------------- */

void *GetCurrentProcess(void)
{
	fprintf(stderr, "winapi: GetCurrentProcess() = -1\n");
	return (void *)(intptr_t)-1;
}

BOOL CloseHandle(void *h)
{
	fprintf(stderr, "winapi: CloseHandle(%p) = 1\n", h);
	return 1;
}

BOOL OpenProcessToken(void *process, uint32_t access, void **token)
{
	*token = (void *)(intptr_t)0x7E;
	fprintf(stderr, "winapi: OpenProcessToken(%p, 0x%X) = 1, token %p\n", process, access, *token);
	return 1;
}

BOOL LookupPrivilegeValueW(const WCHAR *system, const WCHAR *name, int64_t *luid)
{
	char *s = u8(system), *n = u8(name);
	*luid = !strcmp(n, "SeShutdownPrivilege") ? 19 : 0;
	fprintf(stderr, "winapi: LookupPrivilegeValueW(%s, \"%s\") = %d, luid %lld\n", s, n, *luid != 0,
		(long long)*luid);
	free(s);
	free(n);
	return *luid != 0;
}

BOOL AdjustTokenPrivileges(void *token, BOOL disable_all, const void *state, uint32_t len, void *prev,
	uint32_t *prev_len)
{
	const unsigned char *b = state;
	int32_t count, attr;
	int64_t luid;
	memcpy(&count, b, 4);
	memcpy(&luid, b + 4, 8);
	memcpy(&attr, b + 12, 4);
	fprintf(stderr, "winapi: AdjustTokenPrivileges(%p, %d, {count %d, luid %lld, attr 0x%X}) = 1\n", token,
		disable_all, count, (long long)luid, (unsigned)attr);
	return 1;
}

/* ---- shell32 -------------------------------------------------------------------------------- */

uint32_t ExtractIconExW(const WCHAR *file, int32_t index, void **large, void **small, uint32_t n)
{
	char *f = u8(file);
	fprintf(stderr, "winapi: ExtractIconExW(\"%s\", %d, %u) = 0\n", f, index, n);
	free(f);
	return 0;
}

uintptr_t SHGetFileInfoW(const WCHAR *path, uint32_t attrs, void **info, uint32_t size, uint32_t flags)
{
	char *f = u8(path);
	if (info && size >= sizeof(void *))
		info[0] = NULL; /* hIcon */
	fprintf(stderr, "winapi: SHGetFileInfoW(\"%s\", 0x%X, %u, 0x%X) = 0\n", f, attrs, size, flags);
	free(f);
	return 0;
}

/* ---- iphlpapi ------------------------------------------------------------------------------- */

#define ERROR_BAD_NET_NAME 67
#define ERROR_INVALID_PARAMETER 87

/* dest is the IPv4 address in network byte order; the MAC comes from the kernel's ARP table. */
uint32_t SendARP(uint32_t dest, uint32_t src, unsigned char *mac, uint32_t *len)
{
	const unsigned char *d = (const unsigned char *)&dest;
	char ip[16], line[256], a[64], hw[64];
	unsigned flags, m[6];
	uint32_t r = ERROR_BAD_NET_NAME;
	FILE *f;
	snprintf(ip, sizeof ip, "%u.%u.%u.%u", d[0], d[1], d[2], d[3]);
	if (!mac || !len || *len < 6)
		r = ERROR_INVALID_PARAMETER;
	else if ((f = fopen("/proc/net/arp", "r"))) {
		while (fgets(line, sizeof line, f))
			if (sscanf(line, "%63s %*s %x %63s", a, &flags, hw) == 3 && !strcmp(a, ip) && (flags & 2) &&
			    sscanf(hw, "%x:%x:%x:%x:%x:%x", &m[0], &m[1], &m[2], &m[3], &m[4], &m[5]) == 6) {
				int i;
				for (i = 0; i < 6; i++)
					mac[i] = (unsigned char)m[i];
				*len = 6;
				r = 0;
				break;
			}
		fclose(f);
	}
	fprintf(stderr, "winapi: SendARP(%s, 0x%X) = %u%s%s\n", ip, src, r, r ? "" : " -> ", r ? "" : hw);
	return r;
}
