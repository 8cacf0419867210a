#!/usr/bin/python3
# Stands in for the device shell's window activation, on an X display with no window manager
# (Xvfb): Mono's WinForms asks for a window's activation with a _NET_ACTIVE_WINDOW message to the
# root window and raises a form's Activated once the root's _NET_ACTIVE_WINDOW names it; a window
# manager does that, and so does this. It exits when a window manager runs, or when the process
# named by its argument (the program) has ended.
# usage: activate.py PID
import ctypes, os, select, sys

class ClientMessage(ctypes.Structure):
    _fields_ = [("type", ctypes.c_int), ("serial", ctypes.c_ulong), ("send_event", ctypes.c_int),
                ("display", ctypes.c_void_p), ("window", ctypes.c_ulong), ("message_type", ctypes.c_ulong),
                ("format", ctypes.c_int), ("l", ctypes.c_long * 5)]

class Event(ctypes.Union):
    _fields_ = [("type", ctypes.c_int), ("xclient", ClientMessage), ("pad", ctypes.c_long * 24)]

CLIENT_MESSAGE, SUBSTRUCTURE_NOTIFY, XA_WINDOW = 33, 1 << 19, 33
x = ctypes.cdll.LoadLibrary("libX11.so.6")
x.XOpenDisplay.restype = ctypes.c_void_p
x.XDefaultRootWindow.restype = ctypes.c_ulong
x.XInternAtom.restype = ctypes.c_ulong
for f in ("XDefaultRootWindow", "XConnectionNumber", "XPending", "XFlush"):
    getattr(x, f).argtypes = [ctypes.c_void_p]
x.XInternAtom.argtypes = [ctypes.c_void_p, ctypes.c_char_p, ctypes.c_int]
x.XSelectInput.argtypes = [ctypes.c_void_p, ctypes.c_ulong, ctypes.c_long]
x.XNextEvent.argtypes = [ctypes.c_void_p, ctypes.POINTER(Event)]
x.XChangeProperty.argtypes = [ctypes.c_void_p, ctypes.c_ulong, ctypes.c_ulong, ctypes.c_ulong,
                              ctypes.c_int, ctypes.c_int, ctypes.c_void_p, ctypes.c_int]
x.XGetWindowProperty.argtypes = [ctypes.c_void_p, ctypes.c_ulong, ctypes.c_ulong, ctypes.c_long, ctypes.c_long,
                                 ctypes.c_int, ctypes.c_ulong, ctypes.POINTER(ctypes.c_ulong), ctypes.POINTER(ctypes.c_int),
                                 ctypes.POINTER(ctypes.c_ulong), ctypes.POINTER(ctypes.c_ulong), ctypes.POINTER(ctypes.c_void_p)]

def alive(pid):
    try:
        os.kill(pid, 0)
        return True
    except OSError:
        return False

display = x.XOpenDisplay(None)
if not display:
    sys.exit(0)
root = x.XDefaultRootWindow(display)
active = x.XInternAtom(display, b"_NET_ACTIVE_WINDOW", 0)
kind, fmt, count, rest, data = ctypes.c_ulong(), ctypes.c_int(), ctypes.c_ulong(), ctypes.c_ulong(), ctypes.c_void_p()
x.XGetWindowProperty(display, root, x.XInternAtom(display, b"_NET_SUPPORTING_WM_CHECK", 0), 0, 1, 0, 0,
                     ctypes.byref(kind), ctypes.byref(fmt), ctypes.byref(count), ctypes.byref(rest), ctypes.byref(data))
if kind.value != 0:
    sys.exit(0)
x.XSelectInput(display, root, SUBSTRUCTURE_NOTIFY)
x.XFlush(display)
event = Event()
pid = int(sys.argv[1])
while alive(pid):
    select.select([x.XConnectionNumber(display)], [], [], 1.0)
    while x.XPending(display):
        x.XNextEvent(display, ctypes.byref(event))
        if event.type == CLIENT_MESSAGE and event.xclient.message_type == active:
            window = ctypes.c_long(event.xclient.window)
            x.XChangeProperty(display, root, active, XA_WINDOW, 32, 0, ctypes.byref(window), 1)
            x.XFlush(display)
