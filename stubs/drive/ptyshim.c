/* Stand-in for the modem lines and custom baud rates of a USB serial adapter: LD_PRELOAD shim for
 * the program's process. Mono's SerialPort reads and sets the modem lines (TIOCMGET/TIOCMSET/
 * TIOCMBIS/TIOCMBIC), and for a baud rate such as 450000 the serial settings (TIOCGSERIAL/
 * TIOCSSERIAL), which a pseudo-terminal does not have; where the real call fails with ENOTTY/EINVAL,
 * this answers success (no lines set, zeroed settings), so SerialPort works on the socat pair that
 * stands in for the cable. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <linux/serial.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int rc = real_ioctl(fd, request, arg);
    if (rc == -1 && (errno == ENOTTY || errno == EINVAL) &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC ||
         request == TIOCGSERIAL || request == TIOCSSERIAL)) {
        if (request == TIOCMGET && arg)
            *(int *)arg = 0;
        if (request == TIOCGSERIAL && arg)
            memset(arg, 0, sizeof(struct serial_struct));
        errno = 0;
        return 0;
    }
    return rc;
}
