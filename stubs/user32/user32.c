/* Stand-in for the three user32.dll calls the extension's tracker makes, for Mono on X11.
   Built as libuser32.so beside the host, where Mono finds it for DllImport("user32.dll"). */
#include <stdint.h>
#include <time.h>
#include <unistd.h>
#include <X11/Xlib.h>
#include <X11/extensions/scrnsaver.h>

typedef struct { uint32_t cbSize, dwTime; } LASTINPUTINFO;

static Display *display;

/* Time of the last keyboard or mouse input, on the clock of Environment.TickCount
   (CLOCK_MONOTONIC, milliseconds), from the X server's idle time. */
int GetLastInputInfo(LASTINPUTINFO *info) {
	static XScreenSaverInfo *ss;
	struct timespec now;
	if (!display && !(display = XOpenDisplay(NULL))) return 0;
	if (!ss && !(ss = XScreenSaverAllocInfo())) return 0;
	if (!XScreenSaverQueryInfo(display, DefaultRootWindow(display), ss)) return 0;
	clock_gettime(CLOCK_MONOTONIC, &now);
	info->dwTime = (uint32_t)(now.tv_sec * 1000 + now.tv_nsec / 1000000) - (uint32_t)ss->idle;
	return 1;
}

/* No window manager runs here: the window in front is one of the calling process. */
void *GetForegroundWindow(void) { return (void *)1; }

uint32_t GetWindowThreadProcessId(void *window, int *pid) {
	(void)window;
	*pid = getpid();
	return (uint32_t)getpid();
}
