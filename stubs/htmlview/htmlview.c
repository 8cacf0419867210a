/*
 * Stand-in for the Windows Mobile device's HTML viewer (htmlview.dll), for a Linux host under Mono.
 * It renders nothing: InitHTMLControl registers the window class DISPLAYCLASS with the coredll
 * stand-in, and each such window keeps the page the program hands it (DTM_ADDTEXTW appends,
 * DTM_CLEAR empties, DTM_ENDOFSOURCE ends it) and writes each finished page, and each DTM_NAVIGATE,
 * as a line to the file named by $HTMLVIEW_LOG ("page <text>" or "navigate <url>").
 * Mono marshals HtmlCtrl's string lParams as UTF-8; a uint lParam is never read as a pointer.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define WM_CREATE 0x0001
#define WM_DESTROY 0x0002
#define WM_USER 0x0400
#define DTM_ADDTEXTW (WM_USER + 102)
#define DTM_ENDOFSOURCE (WM_USER + 104)
#define DTM_CLEAR (WM_USER + 113)
#define DTM_NAVIGATE (WM_USER + 120)

typedef int (*WindowProc)(void *hwnd, uint32_t msg, uint32_t wParam, uintptr_t lParam);
int StandInRegisterClass(const char *name, WindowProc proc);

typedef struct Page {
    void *hwnd;
    char *text;
    size_t length;
    struct Page *next;
} Page;

/* Kept under the coredll stand-in's window lock, which holds while a window procedure runs. */
static Page *pages;

static Page *pageOf(void *hwnd)
{
    Page *p;
    for (p = pages; p != NULL && p->hwnd != hwnd; p = p->next) ;
    return p;
}

/*
 * The string form of SendMessage passes an address; the uint form (SendMessage(IntPtr, uint, uint,
 * uint)) passes 32 bits, which Mono widens with zeros or with the sign bit. On a 64-bit host such
 * a value is never an address of the program's strings, so it is not read.
 */
static const char *textOf(uintptr_t lParam)
{
    uint64_t high = (uint64_t)lParam >> 16 >> 16;
    if (sizeof(void *) > 4 && (high == 0 || high == 0xFFFFFFFFu)) return NULL;
    return (const char *)lParam;
}

static void writeLog(const char *kind, const char *text)
{
    const char *name = getenv("HTMLVIEW_LOG");
    FILE *f = name != NULL && *name ? fopen(name, "a") : NULL;
    if (f == NULL) return;
    fprintf(f, "%s %s\n", kind, text);
    fclose(f);
}

static int displayProc(void *hwnd, uint32_t msg, uint32_t wParam, uintptr_t lParam)
{
    Page *page = pageOf(hwnd);
    const char *text;
    switch (msg) {
    case WM_CREATE:
        page = calloc(1, sizeof(Page));
        page->hwnd = hwnd;
        page->text = calloc(1, 1);
        page->next = pages;
        pages = page;
        break;
    case WM_DESTROY:
        for (Page **at = &pages; *at != NULL; at = &(*at)->next) {
            if (*at == page) {
                *at = page->next;
                free(page->text);
                free(page);
                break;
            }
        }
        break;
    case DTM_ADDTEXTW:
        text = textOf(lParam);
        if (page == NULL || text == NULL) return 0;
        page->text = realloc(page->text, page->length + strlen(text) + 1);
        strcpy(page->text + page->length, text);
        page->length += strlen(text);
        break;
    case DTM_CLEAR:
        if (page != NULL) page->text[page->length = 0] = '\0';
        break;
    case DTM_ENDOFSOURCE:
        if (page != NULL) writeLog("page", page->text);
        break;
    case DTM_NAVIGATE:
        text = textOf(lParam);
        writeLog("navigate", text != NULL ? text : "");
        break;
    }
    return 0;
}

int InitHTMLControl(int instance)
{
    return StandInRegisterClass("DISPLAYCLASS", displayProc);
}
