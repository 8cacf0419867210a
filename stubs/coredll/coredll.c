/*
 * Stand-in for the Windows Mobile device's coredll.dll, for a Linux host under Mono: the calls
 * the program makes (src/lib/Registry.cs, src/ui/HtmlCtrl.cs). The build makes it
 * libcoredll.so beside the program, where Mono binds DllImport("coredll.dll") to it.
 *
 * Registry: read from files under $COREDLL_REGISTRY (default $HOME/.coredll-registry), where
 * set-owner writes the owner name. A key is a folder (root folders HKEY_CURRENT_USER etc.), a
 * value is a file in it holding its type (4 bytes) and then its data. Names are matched without
 * case, as the device does, and kept lower-case. Results are the Win32 codes: 0, or 2 for a
 * missing key or value.
 *
 * Windows: a table of window handles. A class registered by StandInRegisterClass (htmlview's
 * InitHTMLControl) gets real windows whose procedure receives SendMessage; handles of Mono's own
 * windows (e.g. a MessageWindow) are accepted and their style kept here, but no message reaches
 * them. Mono marshals the strings of these DllImports as UTF-8.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <errno.h>
#include <limits.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

#define ERROR_SUCCESS 0
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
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

/* ---- Windows ---- */

#define WM_CREATE 0x0001
#define WM_DESTROY 0x0002
#define GWL_STYLE (-16)
#define GWL_EXSTYLE (-20)

typedef int (*WindowProc)(void *hwnd, uint32_t msg, uint32_t wParam, uintptr_t lParam);

typedef struct Class {
    char name[64];
    WindowProc proc;
    struct Class *next;
} Class;

typedef struct Window {
    void *handle;
    WindowProc proc; /* NULL for a window of Mono's, which gets no messages from here */
    int style, exStyle;
    struct Window *next;
} Window;

static pthread_mutex_t lock = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;
static Class *classes;
static Window *windows;

/* Mono reads errno as the last Win32 error of a DllImport with SetLastError. */
static int fail(int error)
{
    errno = error;
    return 0;
}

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
        w->style = (int)style;
        w->exStyle = (int)exStyle;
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

/* No place is kept here, since nothing reads it back. */
int SetWindowPos(void *hwnd, void *insertAfter, int x, int y, int cx, int cy, uint32_t flags)
{
    return hwnd != NULL ? 1 : fail(ERROR_INVALID_WINDOW_HANDLE);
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

/* No parent is kept here, since nothing reads it back; the previous one is given as none. */
void *SetParent(void *child, void *parent)
{
    if (child == NULL) errno = ERROR_INVALID_WINDOW_HANDLE;
    return NULL;
}
