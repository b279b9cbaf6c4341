using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Common
{
    public class SystemFunctionShutdown
    {
        private enum ExitWindowsFlags
        {
            LogOff = 4,
            Shutdown = 5,
            Reboot = 6,
            PowerOff = 12
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct TokenPrivileges
        {
            public int PrivilegeCount;

            public long Luid;

            public int Attributes;
        }

        private static readonly IntPtr BroadcastHandle;

        [DllImport("kernel32.dll", ExactSpelling = true)]
        private static extern IntPtr GetCurrentProcess();

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool LookupPrivilegeValue(string systemName, string name, ref long luid);

        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr processHandle, int desiredAccess, ref IntPtr tokenHandle);

        [DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern bool ExitWindowsEx(int flags, int reason);

        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        private static extern bool AdjustTokenPrivileges(IntPtr tokenHandle, bool disableAllPrivileges, ref TokenPrivileges newState, int bufferLength, IntPtr previousState, IntPtr returnLength);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, uint wParam, int lParam);

        static SystemFunctionShutdown()
        {
            BroadcastHandle = new IntPtr(65535);
        }

        public SystemFunctionShutdown()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ExitWindows(ExitWindowsFlags flags)
        {
            IntPtr hProc = GetCurrentProcess();
            IntPtr hToken = IntPtr.Zero;

            OpenProcessToken(hProc, 32 | 8, ref hToken);
            TokenPrivileges tp = default(TokenPrivileges);

            tp.PrivilegeCount = 1;
            tp.Luid = 0L;
            tp.Attributes = 2;

            LookupPrivilegeValue(null, "SeShutdownPrivilege",
                ref tp.Luid);

            AdjustTokenPrivileges(hToken, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);
            CloseHandle(hToken);

            ExitWindowsEx((int)flags, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Reboot()
        {
            ExitWindows(ExitWindowsFlags.Reboot);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void PowerOff()
        {
            ExitWindows(ExitWindowsFlags.PowerOff);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void LogOff()
        {
            ExitWindows(ExitWindowsFlags.LogOff);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CloseMonitor()
        {
            SendMessage(BroadcastHandle, 0x112, 0xF170, 2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OpenMonitor()
        {
            SendMessage(BroadcastHandle, 0x112, 0xF170, -1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Shutdown()
        {
            ExitWindows(ExitWindowsFlags.Shutdown);
        }
    }
}
