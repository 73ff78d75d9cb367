/*
 * Stand-in for the Windows API under Mono on Linux. Built three times, into libuser32.so,
 * libadvapi32.so and libkernel32.so, which Mono loads for user32.dll, advapi32.dll and
 * kernel32.dll. It exports the functions that ZalreTia P/Invokes (TimerForm, WinAPI,
 * ProcessCloser). Each one only prints its call on stderr and returns success: nothing is
 * dragged, no key is pressed, no privilege is granted and the machine is neither rebooted nor
 * shut down.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>

typedef int BOOL;
#define TRUE 1

/* Functions declared with SetLastError report success through errno 0. */
static BOOL success(void)
{
    errno = 0;
    return TRUE;
}

/* user32: TimerForm drags the overlay. */
BOOL ReleaseCapture(void)
{
    fprintf(stderr, "[user32] ReleaseCapture()\n");
    return TRUE;
}

int SendMessage(void *window, int message, int wParam, int lParam)
{
    fprintf(stderr, "[user32] SendMessage(%p, 0x%x, %d, %d)\n", window, message, wParam, lParam);
    return 0;
}

/* user32: ProcessCloser presses the close shortcut in each program's window. */
BOOL SetForegroundWindow(void *window)
{
    fprintf(stderr, "[user32] SetForegroundWindow(%p)\n", window);
    return TRUE;
}

void keybd_event(uint8_t virtualKey, uint8_t scanCode, uint32_t flags, uintptr_t extraInfo)
{
    fprintf(stderr, "[user32] keybd_event(0x%02x, %u, 0x%x, %lu)\n", virtualKey, scanCode, flags,
            (unsigned long)extraInfo);
}

/* user32: WinAPI reboots or shuts down the PC. */
BOOL ExitWindowsEx(uint32_t flags, uint32_t reason)
{
    fprintf(stderr, "[user32] ExitWindowsEx(flags 0x%x, reason 0x%x): nothing is done\n", flags, reason);
    return success();
}

/* kernel32 */
void *GetCurrentProcess(void)
{
    fprintf(stderr, "[kernel32] GetCurrentProcess()\n");
    return (void *)(intptr_t)-1;
}

BOOL CloseHandle(void *handle)
{
    fprintf(stderr, "[kernel32] CloseHandle(%p)\n", handle);
    return success();
}

/* advapi32: WinAPI.EnableShutdownPrivilege. */
BOOL OpenProcessToken(void *process, uint32_t desiredAccess, void **token)
{
    fprintf(stderr, "[advapi32] OpenProcessToken(%p, 0x%x)\n", process, desiredAccess);
    *token = (void *)(intptr_t)1;
    return success();
}

BOOL LookupPrivilegeValue(const uint16_t *systemName, const uint16_t *name, int64_t *luid)
{
    fprintf(stderr, "[advapi32] LookupPrivilegeValue(");
    for (; name && *name; name++)
        fputc(*name < 128 ? *name : '?', stderr);
    fprintf(stderr, ")\n");
    *luid = 19;
    return success();
}

BOOL AdjustTokenPrivileges(void *token, BOOL disableAll, void *newState, uint32_t length,
                           void *previousState, void *returnLength)
{
    fprintf(stderr, "[advapi32] AdjustTokenPrivileges(%p, %d)\n", token, disableAll);
    return success();
}
