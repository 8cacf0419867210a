/*
 * Stand-in for the Windows Mobile device's coredll.dll, for a Linux host under Mono: the calls
 * the program declares (src/lib/Registry.cs, src/ui/HtmlCtrl.cs). The build makes it
 * libcoredll.so beside the program, where Mono binds DllImport("coredll.dll") to it.
 *
 * Registry: kept in files under $COREDLL_REGISTRY (default $HOME/.coredll-registry). A key is a
 * folder (root folders HKEY_CURRENT_USER etc.), a value is a file in it holding its type (4 bytes)
 * and then its data. Names are matched without case, as the device does, and kept lower-case.
 * Results are the Win32 codes: 0, or 2 for a missing key or value.
 *
 * Device id: KernelIoControl(IOCTL_HAL_GET_DEVICEID) gives a DEVICE_ID made from this machine's
 * /etc/machine-id.
 *
 * Windows: a table of window handles. A class registered by StandInRegisterClass (htmlview's
 * InitHTMLControl) gets real windows whose procedure receives SendMessage; handles of Mono's own
 * windows (e.g. a MessageWindow) are accepted and their style, parent and place kept here, but no
 * message reaches them. Mono marshals the strings of these DllImports as UTF-8.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <errno.h>
#include <ftw.h>
#include <limits.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <unistd.h>

#define ERROR_SUCCESS 0
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_MORE_DATA 234
#define ERROR_INVALID_WINDOW_HANDLE 1400
#define ERROR_CANNOT_FIND_WND_CLASS 1407

/* ---- Registry ---- */

typedef struct { char path[PATH_MAX]; } Key;

static const char *rootName(uintptr_t hkey)
{
    switch (hkey) {
    case 0x80000000: return "HKEY_CLASSES_ROOT";
    case 0x80000001: return "HKEY_CURRENT_USER";
    case 0x80000002: return "HKEY_LOCAL_MACHINE";
    case 0x80000003: return "HKEY_USERS";
    }
    return NULL;
}

/* Appends a key path (\A\B) or a value name to a folder, one lower-case folder per part. */
static void appendName(char *path, const char *name, int isValue)
{
    size_t n = strlen(path);
    int start = 1;
    for (const char *c = name != NULL ? name : ""; *c && n + 2 < PATH_MAX; c++) {
        if (*c == '\\' && !isValue) {
            start = 1;
            continue;
        }
        if (start) path[n++] = '/';
        start = 0;
        path[n++] = (char)tolower((unsigned char)*c);
    }
    path[n] = '\0';
}

/* The folder of a key handle, or 0 for an unknown handle. */
static int keyPath(uintptr_t hkey, const char *subKey, char *path)
{
    const char *root = rootName(hkey);
    if (root != NULL) {
        const char *dir = getenv("COREDLL_REGISTRY");
        if (dir != NULL && *dir)
            snprintf(path, PATH_MAX, "%s/%s", dir, root);
        else
            snprintf(path, PATH_MAX, "%s/.coredll-registry/%s", getenv("HOME") ? getenv("HOME") : ".", root);
    } else if (hkey != 0) {
        strcpy(path, ((Key *)hkey)->path);
    } else {
        return 0;
    }
    appendName(path, subKey, 0);
    return 1;
}

static uintptr_t newKey(const char *path)
{
    Key *key = malloc(sizeof(Key));
    strcpy(key->path, path);
    return (uintptr_t)key;
}

static int isFolder(const char *path)
{
    struct stat st;
    return stat(path, &st) == 0 && S_ISDIR(st.st_mode);
}

int RegCreateKeyEx(uintptr_t hkey, const char *subKey, uint32_t reserved, char *className,
                   uint32_t options, uint32_t samDesired, void *security, uintptr_t *result,
                   uint32_t *disposition)
{
    char path[PATH_MAX];
    if (!keyPath(hkey, subKey, path)) return ERROR_INVALID_HANDLE;
    int existed = isFolder(path);
    for (char *c = path + 1; ; c++) {
        if (*c == '/' || *c == '\0') {
            char end = *c;
            *c = '\0';
            if (mkdir(path, 0700) != 0 && errno != EEXIST) return ERROR_FILE_NOT_FOUND;
            *c = end;
            if (end == '\0') break;
        }
    }
    if (!isFolder(path)) return ERROR_FILE_NOT_FOUND;
    *result = newKey(path);
    if (disposition != NULL) *disposition = existed ? 2 : 1; /* opened existing / created new */
    return ERROR_SUCCESS;
}

int RegOpenKeyEx(uintptr_t hkey, const char *subKey, uint32_t options, uint32_t samDesired,
                 uintptr_t *result)
{
    char path[PATH_MAX];
    if (!keyPath(hkey, subKey, path)) return ERROR_INVALID_HANDLE;
    if (!isFolder(path)) return ERROR_FILE_NOT_FOUND;
    *result = newKey(path);
    return ERROR_SUCCESS;
}

int RegCloseKey(uintptr_t hkey)
{
    if (hkey == 0) return ERROR_INVALID_HANDLE;
    if (rootName(hkey) == NULL) free((Key *)hkey);
    return ERROR_SUCCESS;
}

int RegQueryValueEx(uintptr_t hkey, const char *valueName, void *reserved, uint32_t *type,
                    uint8_t *data, uint32_t *dataSize)
{
    char path[PATH_MAX];
    if (!keyPath(hkey, NULL, path)) return ERROR_INVALID_HANDLE;
    appendName(path, valueName, 1);
    FILE *f = fopen(path, "rb");
    if (f == NULL) return ERROR_FILE_NOT_FOUND;
    uint32_t stored = 0;
    struct stat st;
    if (fstat(fileno(f), &st) != 0 || !S_ISREG(st.st_mode) || fread(&stored, 4, 1, f) != 1) {
        fclose(f);
        return ERROR_FILE_NOT_FOUND;
    }
    uint32_t size = (uint32_t)(st.st_size - 4);
    int res = ERROR_SUCCESS;
    if (type != NULL) *type = stored;
    if (data != NULL) {
        if (dataSize == NULL) res = ERROR_INVALID_PARAMETER;
        else if (*dataSize < size) res = ERROR_MORE_DATA;
        else if (fread(data, 1, size, f) != size) res = ERROR_FILE_NOT_FOUND;
    }
    if (dataSize != NULL) *dataSize = size;
    fclose(f);
    return res;
}

int RegSetValueEx(uintptr_t hkey, const char *valueName, uint32_t reserved, uint32_t type,
                  const uint8_t *data, uint32_t dataSize)
{
    char path[PATH_MAX];
    if (!keyPath(hkey, NULL, path)) return ERROR_INVALID_HANDLE;
    if (!isFolder(path)) return ERROR_FILE_NOT_FOUND;
    appendName(path, valueName, 1);
    FILE *f = fopen(path, "wb");
    if (f == NULL) return ERROR_FILE_NOT_FOUND;
    int ok = fwrite(&type, 4, 1, f) == 1 && (dataSize == 0 || fwrite(data, 1, dataSize, f) == dataSize);
    ok = fclose(f) == 0 && ok;
    return ok ? ERROR_SUCCESS : ERROR_FILE_NOT_FOUND;
}

int RegDeleteValue(uintptr_t hkey, const char *valueName)
{
    char path[PATH_MAX];
    if (!keyPath(hkey, NULL, path)) return ERROR_INVALID_HANDLE;
    appendName(path, valueName, 1);
    if (isFolder(path) || unlink(path) != 0) return ERROR_FILE_NOT_FOUND;
    return ERROR_SUCCESS;
}

static int removeEntry(const char *path, const struct stat *st, int flag, struct FTW *ftw)
{
    return remove(path);
}

/* As on the device, the key goes with all its subkeys and values. */
int RegDeleteKey(uintptr_t hkey, const char *subKey)
{
    char path[PATH_MAX];
    if (!keyPath(hkey, subKey, path)) return ERROR_INVALID_HANDLE;
    if (!isFolder(path)) return ERROR_FILE_NOT_FOUND;
    return nftw(path, removeEntry, 16, FTW_DEPTH | FTW_PHYS) == 0 ? ERROR_SUCCESS : ERROR_FILE_NOT_FOUND;
}

/* ---- Device id ---- */

#define IOCTL_HAL_GET_DEVICEID 0x01010054
#define DEVICE_ID_HEADER 20 /* dwSize, dwPresetIDOffset, dwPresetIDBytes, dwPlatformIDOffset, dwPlatformIDBytes */
#define PRESET_ID_BYTES 10
#define PLATFORM_ID_BYTES 6

/* Mono reads errno as the last Win32 error of a DllImport with SetLastError. */
static int fail(int error)
{
    errno = error;
    return 0;
}

static void putDword(uint8_t *at, uint32_t value)
{
    memcpy(at, &value, 4);
}

/* The 16 bytes of the machine id (32 hex digits): the first 10 are the preset id, the rest the platform id. */
int KernelIoControl(int code, void *in, int inSize, uint8_t *out, int outSize, int *bytesReturned)
{
    if (code != IOCTL_HAL_GET_DEVICEID) return fail(ERROR_INVALID_PARAMETER);
    const int size = DEVICE_ID_HEADER + PRESET_ID_BYTES + PLATFORM_ID_BYTES;
    if (out == NULL || outSize < size) {
        if (out != NULL && outSize >= 4) putDword(out, size);
        return fail(ERROR_INSUFFICIENT_BUFFER);
    }
    FILE *f = fopen("/etc/machine-id", "r");
    if (f == NULL) f = fopen("/var/lib/dbus/machine-id", "r");
    if (f == NULL) return fail(ERROR_FILE_NOT_FOUND);
    uint8_t id[PRESET_ID_BYTES + PLATFORM_ID_BYTES];
    unsigned int byte;
    size_t n = 0;
    while (n < sizeof id && fscanf(f, "%2x", &byte) == 1) id[n++] = (uint8_t)byte;
    fclose(f);
    if (n < sizeof id) return fail(ERROR_FILE_NOT_FOUND);
    putDword(out, size);
    putDword(out + 4, DEVICE_ID_HEADER);
    putDword(out + 8, PRESET_ID_BYTES);
    putDword(out + 12, DEVICE_ID_HEADER + PRESET_ID_BYTES);
    putDword(out + 16, PLATFORM_ID_BYTES);
    memcpy(out + DEVICE_ID_HEADER, id, sizeof id);
    if (bytesReturned != NULL) *bytesReturned = size;
    return 1;
}

/* ---- Windows ---- */

#define WM_CREATE 0x0001
#define WM_DESTROY 0x0002
#define GWL_STYLE (-16)
#define GWL_EXSTYLE (-20)
#define SWP_NOSIZE 0x0001
#define SWP_NOMOVE 0x0002

typedef int (*WindowProc)(void *hwnd, uint32_t msg, uint32_t wParam, uintptr_t lParam);

typedef struct Class {
    char name[64];
    WindowProc proc;
    struct Class *next;
} Class;

typedef struct Window {
    void *handle;
    WindowProc proc; /* NULL for a window of Mono's, which gets no messages from here */
    void *parent;
    int style, exStyle;
    int x, y, width, height;
    struct Window *next;
} Window;

static pthread_mutex_t lock = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;
static Class *classes;
static Window *windows;

/* Called by the stand-in htmlview's InitHTMLControl; 1 when the class is registered. */
int StandInRegisterClass(const char *name, WindowProc proc)
{
    pthread_mutex_lock(&lock);
    Class *c;
    for (c = classes; c != NULL && strcasecmp(c->name, name) != 0; c = c->next) ;
    if (c == NULL) {
        c = calloc(1, sizeof(Class));
        snprintf(c->name, sizeof c->name, "%s", name);
        c->next = classes;
        classes = c;
    }
    c->proc = proc;
    pthread_mutex_unlock(&lock);
    return 1;
}

/* The window of a handle; a handle not made here is taken as one of Mono's windows. */
static Window *find(void *hwnd, int orAdd)
{
    Window *w;
    for (w = windows; w != NULL && w->handle != hwnd; w = w->next) ;
    if (w == NULL && orAdd && hwnd != NULL) {
        w = calloc(1, sizeof(Window));
        w->handle = hwnd;
        w->next = windows;
        windows = w;
    }
    return w;
}

void *CreateWindowEx(uint32_t exStyle, const char *className, const char *windowName, uint32_t style,
                     int x, int y, int width, int height, void *parent, void *instance, int param)
{
    pthread_mutex_lock(&lock);
    Class *c;
    for (c = classes; c != NULL && strcasecmp(c->name, className ? className : "") != 0; c = c->next) ;
    Window *w = NULL;
    if (c == NULL) {
        errno = ERROR_CANNOT_FIND_WND_CLASS;
    } else {
        w = calloc(1, sizeof(Window));
        w->handle = w;
        w->proc = c->proc;
        w->parent = parent;
        w->style = (int)style;
        w->exStyle = (int)exStyle;
        w->x = x; w->y = y; w->width = width; w->height = height;
        w->next = windows;
        windows = w;
        w->proc(w, WM_CREATE, 0, 0);
    }
    pthread_mutex_unlock(&lock);
    return w;
}

/* Capture belongs to Mono's window driver, which this library cannot see; no window here takes it. */
void *GetCapture(void)
{
    return NULL;
}

int DestroyWindow(void *hwnd)
{
    pthread_mutex_lock(&lock);
    Window **at;
    for (at = &windows; *at != NULL && (*at)->handle != hwnd; at = &(*at)->next) ;
    Window *w = *at;
    if (w != NULL) {
        if (w->proc != NULL) w->proc(hwnd, WM_DESTROY, 0, 0);
        *at = w->next;
        free(w);
    }
    pthread_mutex_unlock(&lock);
    return w != NULL ? 1 : fail(ERROR_INVALID_WINDOW_HANDLE);
}

int SetWindowPos(void *hwnd, void *insertAfter, int x, int y, int cx, int cy, uint32_t flags)
{
    pthread_mutex_lock(&lock);
    Window *w = find(hwnd, 1);
    if (w != NULL && !(flags & SWP_NOMOVE)) { w->x = x; w->y = y; }
    if (w != NULL && !(flags & SWP_NOSIZE)) { w->width = cx; w->height = cy; }
    pthread_mutex_unlock(&lock);
    return w != NULL ? 1 : fail(ERROR_INVALID_WINDOW_HANDLE);
}

int MoveWindow(void *hwnd, int x, int y, int width, int height, int repaint)
{
    return SetWindowPos(hwnd, NULL, x, y, width, height, 0);
}

/* lParam is a pointer only for the messages whose window procedure takes it as one. */
int SendMessage(void *hwnd, uint32_t msg, uint32_t wParam, uintptr_t lParam)
{
    pthread_mutex_lock(&lock);
    Window *w = find(hwnd, 0);
    int res = w != NULL && w->proc != NULL ? w->proc(hwnd, msg, wParam, lParam) : 0;
    pthread_mutex_unlock(&lock);
    return res;
}

int GetWindowLong(void *hwnd, int index)
{
    pthread_mutex_lock(&lock);
    Window *w = find(hwnd, 1);
    int res = w == NULL ? 0 : index == GWL_STYLE ? w->style : index == GWL_EXSTYLE ? w->exStyle : 0;
    pthread_mutex_unlock(&lock);
    return res;
}

int SetWindowLong(void *hwnd, int index, int value)
{
    pthread_mutex_lock(&lock);
    Window *w = find(hwnd, 1);
    int *field = w == NULL ? NULL : index == GWL_STYLE ? &w->style : index == GWL_EXSTYLE ? &w->exStyle : NULL;
    int previous = 0;
    if (field != NULL) { previous = *field; *field = value; }
    pthread_mutex_unlock(&lock);
    return field != NULL ? previous : fail(ERROR_INVALID_PARAMETER);
}

void *SetParent(void *child, void *parent)
{
    pthread_mutex_lock(&lock);
    Window *w = find(child, 1);
    void *previous = NULL;
    if (w != NULL) { previous = w->parent; w->parent = parent; }
    pthread_mutex_unlock(&lock);
    if (w == NULL) errno = ERROR_INVALID_WINDOW_HANDLE;
    return previous;
}
