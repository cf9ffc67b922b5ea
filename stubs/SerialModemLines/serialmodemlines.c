/* Device stand-in for the modem lines (DTR, RTS, ...) of a serial port, for running on a pseudo-terminal, which has
 * none: Mono's SerialPort sets DTR/RTS with ioctl TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC, which a Linux pty refuses
 * with ENOTTY, so Open fails. Loaded with LD_PRELOAD, this library wraps ioctl: where the real call fails with
 * ENOTTY for one of these four requests, it keeps the line bits of that descriptor itself and answers success.
 * Every other call is the real ioctl, unchanged. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int g_lines[4096];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, void *);
    va_list args;
    va_start(args, request);
    void *arg = va_arg(args, void *);
    va_end(args);
    if (!real)
        real = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int result = real(fd, request, arg);
    if (result != -1 || errno != ENOTTY || fd < 0 || fd >= 4096)
        return result;
    int *bits = (int *)arg;
    switch (request) {
    case TIOCMGET: *bits = g_lines[fd]; return 0;
    case TIOCMSET: g_lines[fd] = *bits; return 0;
    case TIOCMBIS: g_lines[fd] |= *bits; return 0;
    case TIOCMBIC: g_lines[fd] &= ~*bits; return 0;
    }
    return result;
}
