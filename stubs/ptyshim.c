/*
 * Stand-in for a serial port's device behaviour, for the RF card reader on a pty (socat).
 * Loaded with LD_PRELOAD into Mono:
 * - Mono's SerialPort.Open sets RTS and DTR, which a pty refuses ("Inappropriate ioctl for
 *   device"). When the real ioctl fails for TIOCMGET, TIOCMSET, TIOCMBIS or TIOCMBIC, this one
 *   reports success instead (TIOCMGET: no line set).
 * - When socat ends, the pty hangs up and its reads return 0 bytes, which SerialPort.Read
 *   passes on as nothing read, where the read of a real port that went away fails. A read that
 *   returns 0 bytes from a device that hung up fails here with EIO instead.
 * Every other call goes to the real function unchanged.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <poll.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    va_start(args, request);
    void *argument = va_arg(args, void *);
    va_end(args);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, argument);
    if (result == -1 && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
            *(int *)argument = 0;
        return 0;
    }
    return result;
}

ssize_t read(int fd, void *buffer, size_t count)
{
    static ssize_t (*real_read)(int, void *, size_t);
    if (!real_read)
        real_read = (ssize_t (*)(int, void *, size_t))dlsym(RTLD_NEXT, "read");
    ssize_t result = real_read(fd, buffer, count);
    struct stat status;
    if (result == 0 && count > 0 && fstat(fd, &status) == 0 && S_ISCHR(status.st_mode))
    {
        struct pollfd hangup = { fd, POLLIN, 0 };
        if (poll(&hangup, 1, 0) == 1 && (hangup.revents & POLLHUP))
        {
            errno = EIO;
            return -1;
        }
    }
    return result;
}
