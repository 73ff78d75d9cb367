using System;
using System.Runtime.InteropServices;

namespace ZalreTia
{
    public static class WinAPI
    {
        private const uint TOKEN_ADJUST_PRIVILEGES = 0x0020;
        private const uint TOKEN_QUERY = 0x0008;
        private const uint SE_PRIVILEGE_ENABLED = 0x0002;
        private const int ERROR_NOT_ALL_ASSIGNED = 1300;
        private const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege";

        /// <summary>
        /// A native LUID is two 32-bit halves aligned to 4. Pack = 4 puts Luid at offset 4 and
        /// makes the struct 16 bytes (4 + 8 + 4), matching one LUID_AND_ATTRIBUTES entry.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        private struct TOKEN_PRIVILEGES
        {
            public uint PrivilegeCount;
            public long Luid;
            public uint Attributes;
        }

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetCurrentProcess();

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr processHandle, uint desiredAccess, out IntPtr tokenHandle);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LookupPrivilegeValue(string systemName, string name, out long luid);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool AdjustTokenPrivileges(IntPtr tokenHandle, bool disableAllPrivileges,
            ref TOKEN_PRIVILEGES newState, uint bufferLength, IntPtr previousState, IntPtr returnLength);

        /// <summary>
        /// Rebooting or shutting down through this call needs SeShutdownPrivilege enabled on the
        /// token first.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool ExitWindowsEx(uint flags, uint reason);

        /// <summary>
        /// Enables SeShutdownPrivilege on this process's token; true only when it was granted.
        /// </summary>
        public static bool EnableShutdownPrivilege()
        {
            // The token is closed in the finally on every path once opened. If opening fails,
            // there is no handle to close.
            if (!OpenProcessToken(GetCurrentProcess(), TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, out IntPtr token))
                return false;
            try
            {
                var privileges = new TOKEN_PRIVILEGES { PrivilegeCount = 1, Attributes = SE_PRIVILEGE_ENABLED };
                if (!LookupPrivilegeValue(null, SE_SHUTDOWN_NAME, out privileges.Luid))
                    return false;
                // AdjustTokenPrivileges succeeds even when the privilege was not assigned; only
                // the last error tells.
                if (!AdjustTokenPrivileges(token, false, ref privileges, 0, IntPtr.Zero, IntPtr.Zero))
                    return false;
                // Read right after the call, while the last error is still the one
                // AdjustTokenPrivileges set. An account lacking the privilege gets 1300 here, and
                // the method returns false.
                return Marshal.GetLastWin32Error() != ERROR_NOT_ALL_ASSIGNED;
            }
            finally
            {
                CloseHandle(token);
            }
        }
    }
}
