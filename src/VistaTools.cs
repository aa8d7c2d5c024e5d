using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Zenrator
{
    /// <summary>
    /// Values match the Win32 TOKEN_ELEVATION_TYPE numbering, so the queried DWORD casts directly:
    /// 1 default, 2 full, 3 limited.
    /// </summary>
    public enum TokenElevationType
    {
        TokenElevationTypeDefault = 1,
        TokenElevationTypeFull,
        TokenElevationTypeLimited
    }

    /// <summary>
    /// Reads the elevation of the current process's token (Windows Vista or later).
    /// </summary>
    public static class VistaTools
    {
        /// <summary>
        /// TOKEN_QUERY is the only access GetTokenInformation needs.
        /// </summary>
        private const uint TokenQuery = 0x0008;
        // TOKEN_INFORMATION_CLASS values of TokenElevationType and TokenElevation.
        private const int TokenElevationTypeClass = 18;
        private const int TokenElevationClass = 20;

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr processHandle, uint desiredAccess, out IntPtr tokenHandle);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool GetTokenInformation(IntPtr tokenHandle, int tokenInformationClass, out int tokenInformation, int tokenInformationLength, out int returnLength);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr handle);

        public static TokenElevationType GetElevationType()
        {
            return (TokenElevationType)QueryToken(TokenElevationTypeClass);
        }

        public static bool IsElevated()
        {
            // Any nonzero TokenIsElevated counts as elevated, not only 1.
            return QueryToken(TokenElevationClass) != 0;
        }

        // Both answers are a single DWORD: the TOKEN_ELEVATION_TYPE value, or TOKEN_ELEVATION's
        // TokenIsElevated.
        private static int QueryToken(int informationClass)
        {
            IntPtr token;
            if (!OpenProcessToken(Process.GetCurrentProcess().Handle, TokenQuery, out token))
            {
                // SetLastError on the imports is what makes GetLastWin32Error report this call's
                // failure.
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            try
            {
                int value;
                int length;
                // One int fits both classes used here; a class with a larger structure would fail
                // and throw.
                if (!GetTokenInformation(token, informationClass, out value, sizeof(int), out length))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
                return value;
            }
            finally
            {
                // Closes the token even when GetTokenInformation throws, so no handle is left open
                // per call.
                CloseHandle(token);
            }
        }
    }
}
