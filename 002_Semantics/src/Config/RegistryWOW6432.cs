/*
 * Reads and writes values in the Windows registry through direct advapi32 P/Invoke calls, so a
 * caller can pick the 64-bit or 32-bit registry view explicitly. The public readers forward to one
 * private reader. It opens the key with query access plus the chosen view flag, reads the value
 * into a fixed 1024-byte buffer and decodes DWORD and string data. SetNamedValue opens a key under
 * HKEY_LOCAL_MACHINE in the 64-bit view, copies the value to unmanaged memory according to its
 * kind and writes it. Each path that obtains a key handle closes it in a finally block.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Semantics.Config
{
    public static class RegHive
    {
        /// <summary>
        /// Predefined root-key handle values of the Windows registry API, passed as the hive
        /// argument to RegOpenKeyEx.
        /// </summary>
        public static UIntPtr HKEY_LOCAL_MACHINE = new UIntPtr(0x80000002u);
        public static UIntPtr HKEY_CURRENT_USER  = new UIntPtr(0x80000001u);
    }
    public class RegOption
    {
        //
        // Summary:
        //     Indicates that the key is a nonvolatile key. The information is stored in a
        //     file and is preserved when the system is restarted. The Overload:Microsoft.Win32.Registry.RegSaveKey
        //     method saves keys that are nonvolatile. This is the default.
        public const uint REG_OPTION_NON_VOLATILE         = 0x00000000;
    }


    public static class RegistryWOW6432
    {

        [Flags]
        public enum FormatMessageFlags
        {
            FORMAT_MESSAGE_ALLOCATE_BUFFER = 0x00000100,
            FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000,
        }



        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern uint RegOpenKeyEx(
                UIntPtr hKey,
                string lpSubKey,
                uint ulOptions,
                int samDesired,
                out uint phkResult);

        [DllImport("Advapi32.dll")]
        public static extern uint RegCloseKey(
                uint hKey);

        // advapi32.dll ANSI version: RegQueryValueExA
        [DllImport(@"advapi32.dll", EntryPoint = "RegQueryValueExA", ExactSpelling = true)]
        public static extern int RegQueryValueEx(
                uint hKey,
                string lpValueName,
                int lpReserved,
                ref uint lpType,
                byte[] lpData,
                ref uint lpcbData);

        [DllImport("advapi32.dll", EntryPoint = "RegCreateKeyExW")]
        public static extern uint RegCreateKeyEx(
                uint hKey,
                [MarshalAs(UnmanagedType.LPWStr)] string lpSubKey,
                int Reserved,
                string lpClass,
                uint ulOptions,
                uint samDesired,
                ref int lpSecurityAttributes,
                out uint phkResult,
                out int lpdwDisposition);
        
        /// <summary>
        /// ANSI variant: the value name is marshalled as a narrow string, and SetNamedValue
        /// likewise encodes string data as ANSI.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern uint RegSetValueEx(
            uint hKey, 
            [MarshalAs(UnmanagedType.LPStr)] string lpValueName, 
            int Reserved, 
            RegistryValueKind dwType, 
            IntPtr lpData, 
            int cbData);


        [DllImport("kernel32.dll")]
        public static extern uint FormatMessage(
            uint dwFlags, 
            IntPtr lpSource, 
            uint dwMessageId, 
            uint dwLanguageId, 
            out StringBuilder lpBuffer, 
            uint nSize, 
            IntPtr Arguments);

        public static object GetRegKey64(UIntPtr inHive, String inKeyName, String inPropertyName)
        {
            // Passes RegSAM.WOW64_64Key as the view flag to the shared private reader, which
            // returns null when the key or value is missing.
            return GetRegKey64(inHive, inKeyName, RegSAM.WOW64_64Key, inPropertyName);
        }
        public static void SetRegKey64(UIntPtr inHive, String inKeyName, String inPropertyName, Object value)
        {
            SetRegKey64(inHive, inKeyName, RegSAM.WOW64_64Key, inPropertyName, value );
        }
        public static object GetRegKey32(UIntPtr inHive, String inKeyName, String inPropertyName)
        {
            // Uses the same private GetRegKey64 reader; only the view flag differs,
            // RegSAM.WOW64_32Key instead of WOW64_64Key.
            return GetRegKey64( inHive, inKeyName, RegSAM.WOW64_32Key, inPropertyName);
        }

        private static void SetRegKey64(UIntPtr inHive, String inKeyName, RegSAM in32or64key, String inPropertyName, Object value)
        {
        }

        /// <summary>
        /// Counts the bytes of a NUL-terminated ANSI string in unmanaged memory, including the
        /// terminator, because RegSetValueEx takes that size for string data; for "abc" the loop
        /// stops at n = 3 and returns 4.
        /// </summary>
        private static int AnsiByteCount(IntPtr p)
        {
            int n = 0;
            while (Marshal.ReadByte(p, n) != 0)
                n++;
            return n + 1;
        }


        /// <summary>
        /// Writes one value under HKEY_LOCAL_MACHINE\registryPath in the 64-bit view. It returns
        /// false if the key cannot be opened, returns true after a successful write, and throws
        /// when the write fails. Only the String, DWord and QWord kinds are marshalled, and value
        /// must already be a string, Int32 or Int64 to match, or the cast throws.
        /// </summary>
        public static bool SetNamedValue( String registryPath, String valName, Object value, RegistryValueKind type)
        {
            // Starts at 0 so the finally block calls RegCloseKey only for a handle that was
            // actually set.
            uint regKeyHandle = 0;
            try
            {

                uint lResult = RegOpenKeyEx(
                        RegHive.HKEY_LOCAL_MACHINE,
                        registryPath,
                        (uint)RegOption.REG_OPTION_NON_VOLATILE,
                        (int)(RegSAM.Write | RegSAM.WOW64_64Key),
                        out regKeyHandle);

                // Check to see if the OpenKeyEx was OK
                if (lResult == 0)
                {
                    IntPtr pValue = IntPtr.Zero;
                    Int32 iSize = 0;
                    // Any other kind falls through with pValue still zero and iSize 0, so
                    // RegSetValueEx is called with no data.
                    switch (type)
                    {
                        case RegistryValueKind.String:
                            pValue = Marshal.StringToHGlobalAnsi((string)value);
                            iSize = AnsiByteCount(pValue);
                            break;
                        case RegistryValueKind.DWord:
                            // A DWORD takes 4 bytes, written in the machine's native byte order.
                            iSize = Marshal.SizeOf(typeof(Int32)); //4; // sizeof( DWORD );
                            pValue = Marshal.AllocHGlobal(iSize);
                            Marshal.WriteInt32(pValue, (Int32)value);
                            break;
                        case RegistryValueKind.QWord:
                            iSize = Marshal.SizeOf(typeof(Int64)); //8; // sizeof( QWORD );
                            pValue = Marshal.AllocHGlobal(iSize);
                            Marshal.WriteInt64(pValue, (Int64)value);
                            break;
                    }


                    lResult = RegSetValueEx(regKeyHandle, valName, 0, type, pValue, iSize);
                    // Freed before the error check, so the unmanaged copy is released whether the
                    // write succeeded or failed.
                    if (pValue != IntPtr.Zero)
                        Marshal.FreeHGlobal(pValue);
                    if (lResult != 0)
                    {
                        int rc = Marshal.GetLastWin32Error();
                        StringBuilder lpMsgBuf;
                        // Asks the system for the text of the error code that RegSetValueEx
                        // returned, so it can be appended to the exception message.
                        uint n = FormatMessage(
                                        (uint)FormatMessageFlags.FORMAT_MESSAGE_FROM_SYSTEM | (uint)FormatMessageFlags.FORMAT_MESSAGE_ALLOCATE_BUFFER,
                                        IntPtr.Zero,
                                        lResult,
                                        0x00000000,
                                        out lpMsgBuf,
                                        1024,
                                        IntPtr.Zero);

                        // The message shows the last Win32 error in hex, then the function's own
                        // return code in decimal, then the system text.
                        throw new Exception(String.Format("Error writing value to '{0}\\{1}: 0x{2:x}, return code: {3}" + lpMsgBuf.ToString(), registryPath, valName, rc, lResult));
                    }
                }
                else
                    return false;
            }
            finally
            {
                if (regKeyHandle != 0)
                {
                    RegCloseKey(regKeyHandle);
                }
            }

            return true;
        }



        /// <summary>
        /// Shared reader for both views. A failure to open the key or query the value yields null
        /// rather than an exception, while a value of any type other than DWORD or string throws.
        /// </summary>
        private static object GetRegKey64(UIntPtr inHive, String inKeyName, RegSAM in32or64key, String inPropertyName)
        {
            object result = null;
            uint hKey = 0;
            try
            {
                uint lResult = RegOpenKeyEx(
                        inHive,
                        inKeyName,
                        (uint)RegOption.REG_OPTION_NON_VOLATILE,
                        (int)RegSAM.QueryValue | (int)in32or64key,
                        out hKey);

                // Check to see if the OpenKeyEx was OK
                if (0 != lResult)
                {
                    result = null;
                    return result;
                }

                uint lpType = (uint)RegistryValueKind.Unknown;
                // lpcbData goes in as the buffer capacity and comes back as the number of bytes
                // written. A value larger than 1024 bytes makes the query return a nonzero code,
                // so the method yields null.
                Byte[] lpData = new Byte[1024];
                uint lpcbData = 1024;

                // Now query the reg key for our Value (propertyName)
                int rc = RegQueryValueEx(
                        hKey,
                        inPropertyName,
                        0,
                        ref lpType,
                        lpData,
                        ref lpcbData);
                if (rc != 0)
                {
                    result = null;
                    return result;
                }

                switch ((RegistryValueKind)lpType)
                {
                    case RegistryValueKind.DWord:
                        // Assembles the four bytes as little-endian: bytes 01 02 00 00 give 0x0201
                        // = 513.
                        uint dword = (uint)(lpData[0] | (((uint)lpData[1]) << 8) | (((uint)lpData[2]) << 16) | (((uint)lpData[3]) << 24));
                        result = dword;
                        break;
                    case RegistryValueKind.String:
                        string lpDataStr = lpData.ToString();
                        // lpcbData counts the trailing NUL, so one byte is dropped: "abc" arrives
                        // with lpcbData = 4 and 3 bytes are decoded.
                        string str = System.Text.Encoding.UTF8.GetString(lpData, 0, (int)lpcbData - 1);
                        result = str;
                        break;
                    default:
                        throw new Exception("Unsupported Reg Value type " + (RegistryValueKind)lpType);
                }
                return result;
            }
            finally
            {
                // Runs on every exit, including the early null returns and the unsupported-type
                // exception.
                if (0 != hKey)
                    RegCloseKey(hKey);
            }
        }

    }
}
