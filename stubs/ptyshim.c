/* Stand-in for the modem lines (DTR, RTS, CTS, ...) that a USB serial adapter has and the
   device stand-in's pseudo-terminal lacks. Mono's SerialPort.Open sets DTR/RTS with
   TIOCMGET/TIOCMSET, which a pty refuses ("Inappropriate ioctl for device"). Loaded with
   LD_PRELOAD, only for runs against the stand-in: the four modem-line ioctls on a terminal that
   refuses them are answered from a stored value; every other call goes to libc.
   Build: gcc -shared -fPIC -o ptyshim.so ptyshim.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

static int modem_lines = 0;

int ioctl(int fd, unsigned long request, ...)
{
	static int (*libc_ioctl)(int, unsigned long, ...);
	va_list args;
	va_start(args, request);
	void *arg = va_arg(args, void *);
	va_end(args);

	if (!libc_ioctl)
		libc_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
	int result = libc_ioctl(fd, request, arg);
	if (result != -1 || errno != ENOTTY
	    || (request != TIOCMGET && request != TIOCMSET && request != TIOCMBIS && request != TIOCMBIC))
		return result;
	if (!isatty(fd)) {
		errno = ENOTTY;
		return result;
	}
	switch (request) {
	case TIOCMGET: *(int *)arg = modem_lines; break;
	case TIOCMSET: modem_lines = *(int *)arg; break;
	case TIOCMBIS: modem_lines |= *(int *)arg; break;
	case TIOCMBIC: modem_lines &= ~*(int *)arg; break;
	}
	return 0;
}
