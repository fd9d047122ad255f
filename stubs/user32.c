/* Native stand-in for the Windows user32 functions that WinApi (src/SingleInstance.cs) imports,
 * built into libuser32.so beside the exe, where Mono looks for "user32.dll". It works through
 * the X display the program's windows live on: PostMessage sends the X client message that
 * Mono's Windows Forms turns into a posted window message (HWND_BROADCAST reaches every window
 * on the display, so another instance's window too), and a posted SC_MINIMIZE also iconifies
 * the window, as the Windows default handling would. RegisterWindowMessage maps a name to the
 * same message id in every process on the display. */
#include <X11/Xlib.h>
#include <X11/Xutil.h>

#define HWND_BROADCAST 0xffff
#define WM_SYSCOMMAND 0x0112
#define SC_MINIMIZE 0xF020

static void post(Display *d, Atom a, Window w, long msg, long wparam, long lparam, int to_children)
{
    XEvent e = {0};
    Window root, parent, *kids = NULL;
    unsigned int n = 0, i;
    e.xclient.type = ClientMessage;
    e.xclient.window = w;
    e.xclient.message_type = a;
    e.xclient.format = 32;
    e.xclient.data.l[0] = (long)w;
    e.xclient.data.l[1] = msg;
    e.xclient.data.l[2] = wparam;
    e.xclient.data.l[3] = lparam;
    XSendEvent(d, w, False, NoEventMask, &e);
    if (to_children && XQueryTree(d, w, &root, &parent, &kids, &n)) {
        for (i = 0; i < n; i++)
            post(d, a, kids[i], msg, wparam, lparam, 1);
        if (kids)
            XFree(kids);
    }
}

/* The child of the root window that holds w: the window a window manager iconifies. */
static Window toplevel(Display *d, Window w)
{
    Window root, parent, *kids = NULL;
    unsigned int n;
    while (XQueryTree(d, w, &root, &parent, &kids, &n)) {
        if (kids)
            XFree(kids);
        if (parent == root || parent == 0)
            break;
        w = parent;
    }
    return w;
}

int PostMessage(long hwnd, int msg, long wparam, long lparam)
{
    Display *d = XOpenDisplay(NULL);
    Atom a;
    if (!d)
        return 0;
    a = XInternAtom(d, "_SWF_PostMessageAtom", False);
    if (hwnd == HWND_BROADCAST) {
        post(d, a, DefaultRootWindow(d), msg, wparam, lparam, 1);
    } else {
        post(d, a, (Window)hwnd, msg, wparam, lparam, 0);
        if (msg == WM_SYSCOMMAND && (wparam & 0xFFF0) == SC_MINIMIZE)
            XIconifyWindow(d, toplevel(d, (Window)hwnd), DefaultScreen(d));
    }
    XCloseDisplay(d);
    return 1;
}

/* Registered messages lie in 0xC000-0xFFFF; the X atom of the name keeps the id the same in
 * every process on the display. */
int RegisterWindowMessage(const char *name)
{
    Display *d = XOpenDisplay(NULL);
    int id = 0xC000;
    if (d) {
        id = 0xC000 + (int)(XInternAtom(d, name, False) % 0x3FFF);
        XCloseDisplay(d);
    }
    return id;
}
