using System;
using System.Text;
using System.Runtime.InteropServices;

namespace pelvovio.lib {
	/// <summary>
	/// Thin wrappers over the coredll registry calls. Each method returns the Win32 result code,
	/// ERROR_SUCCESS (0) when it worked, and closes any key handle it opened before it returns.
	/// </summary>
	public class Registry {
		public enum KeyType : uint {
			None = 0,
			String = 1,
			Dword = 4
		}

		public enum KeyAccess : uint {
			None = 0x00000,
			QueryValue = 0x0001,
			SetValue = 0x0002,
			CreateSubKey = 0x0004,
			EnumerateSubKeys = 0x0008,
			Notify = 0x0010,
			CreateLink = 0x0020
		}

		public const string REGISTRY_KEY = @"SOFTWARE\FENNORIX";
		public const int ERROR_SUCCESS = 0;

		[DllImport("coredll.dll", SetLastError = true)]
		public static extern int RegCreateKeyEx(
										   UIntPtr hkey,
										   string lpSubKey,
										   uint Reserved,
										   StringBuilder lpClass,
										   uint dwOptions,
										   KeyAccess samDesired,
										   IntPtr lpSecurityAttributes,
										   ref UIntPtr phkResult,
										   ref uint lpdwDisposition);
		[DllImport("coredll.dll", SetLastError = true)]
		public static extern int RegDeleteKey(UIntPtr hkey, string subkeyName);

		[DllImport("coredll.dll", SetLastError = true)]
		public static extern int RegOpenKeyEx(UIntPtr hkey, string lpSubKey, uint ulOptions, KeyAccess samDesired, ref UIntPtr phkResult);

		[DllImport("coredll.dll", SetLastError = true)]
		public static extern int RegQueryValueEx(UIntPtr hkey, string lpValueName, IntPtr lpReserved, ref KeyType lpType, byte[] lpData, ref uint lpcbData);

		[DllImport("coredll.dll", SetLastError = true)]
		public static extern int RegSetValueEx(UIntPtr hkey, string lpValueName, uint Reserved, KeyType dwType, byte[] lpData, uint cbData);

		[DllImport("coredll.dll", SetLastError = true)]
		public static extern int RegDeleteValue(UIntPtr hkey, string valueName);

		[DllImport("coredll.dll", SetLastError = true)]
		public static extern int RegCloseKey(UIntPtr hkey);

		public static UIntPtr HKCR = new UIntPtr(0X80000000);
		public static UIntPtr HKCU = new UIntPtr(0X80000001);
		public static UIntPtr HKLM = new UIntPtr(0X80000002);
		public static UIntPtr HKU = new UIntPtr(0X80000003);

		public static int CreateKey(UIntPtr regRoot, string keyName) {
			UIntPtr hKey = UIntPtr.Zero;
			uint dispositionValue = 0;

			// The disposition is discarded, so callers cannot tell a new key from one that already
			// existed; both return success.
			int res = RegCreateKeyEx(
				regRoot, //key
				keyName, // subkey
				0, // reserved
				null, // lpClass
				0, // options
				KeyAccess.None, // desidered access
				System.IntPtr.Zero, // security Attributes
				ref hKey, // key
				ref dispositionValue); // disposition



			// close the key 
			if (UIntPtr.Zero != hKey) {
				// The handle is closed at once, because CreateKey only makes sure the key exists.
				RegCloseKey(hKey);
			}

			return res;
		}

		public static int DeleteKey(UIntPtr regRoot, string keyName) {
			return RegDeleteKey(regRoot, keyName);
		}

		public static int CreateValueString(UIntPtr regRoot, string keyName,
					string valueName, string stringData) {
			UIntPtr hKey = UIntPtr.Zero;

			try {

				int res = RegOpenKeyEx(
					regRoot,
					keyName,
					0, // options
					KeyAccess.None,
					ref hKey);

				// we have to close the key 
				if (ERROR_SUCCESS != res) return res;

				// No terminator is appended. Each character takes 2 bytes, so "abc" is stored as 6
				// bytes.
				byte[] stringBuffer = System.Text.Encoding.Unicode.GetBytes(stringData);

				return RegSetValueEx(
					hKey,
					valueName,
					0, // reserved
					KeyType.String,
					stringBuffer,
					(uint)stringBuffer.Length);

			} finally {
				// close the key 
				if (UIntPtr.Zero != hKey) {
					RegCloseKey(hKey);
				}
			}
		}
		public static int CreateValueDWORD(UIntPtr regRoot, string keyName, string valueName, uint dwordData) {
			UIntPtr hKey = UIntPtr.Zero;

			try {

				int res = RegOpenKeyEx(
					regRoot,
					keyName,
					0, // options
					KeyAccess.None,
					ref hKey);

				// we have to close the key 
				if (ERROR_SUCCESS != res) return res;

				byte[] dwordBuffer = System.BitConverter.GetBytes(dwordData);

				return RegSetValueEx(
					hKey,
					valueName,
					0, // reserved
					KeyType.Dword,
					dwordBuffer,
					(uint)dwordBuffer.Length);

			} finally {
				// close the key 
				if (UIntPtr.Zero != hKey) {
					RegCloseKey(hKey);
				}
			}

		}

		public static int GetStringValue(UIntPtr regRoot, string keyName,
										string valueName, ref string stringResult) {
			UIntPtr hKey = UIntPtr.Zero;

			try {

				int res = RegOpenKeyEx(
					regRoot,
					keyName,
					0, // options
					KeyAccess.None,
					ref hKey);

				// we have to close the key 
				if (ERROR_SUCCESS != res) return res;

				byte[] stringBuffer = null;

				uint bufferSize = 0;
				KeyType type = KeyType.None;

				// get the type and size of the buffer
				res = RegQueryValueEx(
					   hKey, // key 
					   valueName, // value name
					   IntPtr.Zero, // must be 0 
					   ref type, // type 
					   null,
					   ref bufferSize); // size of type 

				// return unsuccessful errors
				if (ERROR_SUCCESS != res) return res;

				// now we have the type and size get the actual value
				type = KeyType.None; // query doesnt like if we send something in 
				stringBuffer = new byte[bufferSize];

				res = RegQueryValueEx(
					hKey, // key 
					valueName, // value name
					IntPtr.Zero, // must be 0 
					ref type, // type 
					stringBuffer,
					ref bufferSize);

				if (ERROR_SUCCESS != res) return res;

				// The whole buffer is decoded, so a stored terminator comes back as a trailing
				// '\0'. For example, "Ab" stored as 6 bytes returns "Ab\0", and callers cut at the
				// first null.
				stringResult = System.Text.Encoding.Unicode.GetString(stringBuffer, 0, stringBuffer.Length);

				return ERROR_SUCCESS;

			} finally {
				// close the key 
				if (UIntPtr.Zero != hKey) {
					RegCloseKey(hKey);
				}
			}

		}
		public static int GetDWORDValue(UIntPtr regRoot, string keyName, string valueName, ref uint dwordResult) {
			UIntPtr hKey = UIntPtr.Zero;

			try {

				int res = RegOpenKeyEx(
					regRoot,
					keyName,
					0, // options
					KeyAccess.None,
					ref hKey);

				// we have to close the key 
				if (ERROR_SUCCESS != res) return res;

				byte[] dwordBuffer = null;

				uint bufferSize = 0;
				KeyType type = KeyType.None;

				// get the type and size of the buffer
				res = RegQueryValueEx(
					hKey, // key 
					valueName, // value name
					IntPtr.Zero, // must be 0 
					ref type, // type 
					null,
					ref bufferSize); // size of type 

				// The size from the first query is not used here. The buffer is always 4 bytes,
				// the size of a uint.
				dwordBuffer = new byte[Marshal.SizeOf(typeof(uint))];
				bufferSize = (uint)dwordBuffer.Length;


				// now we have the type and size get the actual value
				type = KeyType.None; // query doesnt like if we send something in 

				res = RegQueryValueEx(
					hKey, // key 
					valueName, // value name
					IntPtr.Zero, // must be 0 
					ref type, // type 
					dwordBuffer,
					ref bufferSize);

				if (ERROR_SUCCESS != res) return res;

				// Decoded in the machine's byte order, the same order CreateValueDWORD writes with
				// BitConverter.
				dwordResult = System.BitConverter.ToUInt32(dwordBuffer, 0);

				return ERROR_SUCCESS;

			} finally {
				// close the key 
				if (UIntPtr.Zero != hKey) {
					RegCloseKey(hKey);
				}
			}

		}

		public static int DeleteValue(UIntPtr regRoot, string keyName, string valueName) {
			UIntPtr hKey = UIntPtr.Zero;

			try {

				int res = RegOpenKeyEx(
					regRoot,
					keyName,
					0, // options
					KeyAccess.None,
					ref hKey);

				// we have to close the key 
				if (ERROR_SUCCESS != res) return res;

				return RegDeleteValue(hKey, valueName);

			} finally {
				// close the key 
				if (UIntPtr.Zero != hKey) {
					RegCloseKey(hKey);
				}
			}

		}
		[DllImport("coredll.dll")]
		static extern bool KernelIoControl(
							int IoControlCode,
							IntPtr InputBuffer,
							int InputBufferSize,
							byte[] OutputBuffer,
							int OutputBufferSize,
							ref int BytesReturned
						 );

		private static int FILE_DEVICE_HAL = 0x00000101;
		private static int FILE_ANY_ACCESS = 0;
		private static int METHOD_BUFFERED = 0;
		/// <summary>
		/// Packs device type, access, function 21 and method into one control code: (0x101 &lt;&lt;
		/// 16) | (0 &lt;&lt; 14) | (21 &lt;&lt; 2) | 0 = 0x01010054.
		/// </summary>
		private static int IOCTL_HAL_GET_DEVICEID = ((FILE_DEVICE_HAL) << 16) | ((FILE_ANY_ACCESS) << 14) | ((21) << 2) | (METHOD_BUFFERED);

		public static String GetDeviceID() {
			byte[] byOut = new byte[256];
			int outsize = byOut.Length;
			int dwBytesReturned = 0;

			//try to call KernelIoControl
			//1st call
			bool rc = KernelIoControl(IOCTL_HAL_GET_DEVICEID, IntPtr.Zero, 0, byOut, outsize, ref dwBytesReturned);
			if (!rc) {
				//if failed, check if returned size is larger than our buffer
				if (Marshal.GetLastWin32Error() == 122) {
					//get the actual size from the first 4 bytes of the return
					int hiByte = byOut[0] & 0xFF;
					//MSB
					hiByte = (hiByte << 8) & 0xFF00 | byOut[1];
					hiByte = (hiByte << 8) & 0xFFFF00 | byOut[2];
					// The needed size is read big-endian from bytes 0 to 3, so bytes 00 00 01 2C
					// give 300. A set top bit makes the value negative, and the next check then
					// returns null.
					hiByte = (int)((hiByte << 8) & 0xFFFFFF00 | byOut[3]);

					//this is the actual size, make a new buffer
					//and call KernelIoControl for the 2nd time
					if (hiByte > 0) {
						// A size too large to allocate ends up in the catch and also returns null.
						try {
							byOut = new byte[hiByte];
							rc = KernelIoControl(IOCTL_HAL_GET_DEVICEID, IntPtr.Zero, 0, byOut, byOut.Length, ref dwBytesReturned);
						} catch {
							rc = false;
						}

						if (!rc)
							return null;
					}
					else
						return null;
				}
				else
					return null;
			}

			//
			// we have successfully gotten the device ID. the output is a
			// pointer. we just start at the top of the buffer and
			// follow the offset and size per said offset.
			//

			int dwPresetIDOffset = BitConverter.ToInt32(byOut, 4);
			// These header fields sit at fixed offsets 4, 12 and 16. The offsets they hold point
			// back into this same buffer.
			int dwPlatformIDOffset = BitConverter.ToInt32(byOut, 12);
			int dwPlatformIDOffsetSize = BitConverter.ToInt32(byOut, 16);

			StringBuilder szGuid = new StringBuilder();

			// The first 10 bytes at the preset offset print as 8-4-4-4 hex groups. Each platform
			// byte then adds two hex digits, so a size of 8 adds 16 characters.
			szGuid.Append(string.Format("{0:X8}-{1:X4}-{2:X4}-{3:X4}-",
					 BitConverter.ToInt32(byOut, dwPresetIDOffset),
					 BitConverter.ToInt16(byOut, dwPresetIDOffset + 4),
					 BitConverter.ToInt16(byOut, dwPresetIDOffset + 6),
					 BitConverter.ToInt16(byOut, dwPresetIDOffset + 8)));

			for (int ix = dwPlatformIDOffset; ix < dwPlatformIDOffset + dwPlatformIDOffsetSize; ix++)
				szGuid.Append(string.Format("{0:X2}", byOut[ix]));

			return (szGuid.ToString());

		}

		public static string GetOwnerName() {
			string stringRes = "";

			int i = 0;
			// The result code is ignored. On failure stringRes stays empty, IndexOf returns -1 and
			// the name becomes "".
			GetStringValue(HKCU, @"\ControlPanel\Owner", "Owner", ref stringRes);
			i = stringRes.IndexOf("\0");
			// A null at index 0 and no null at all both give an empty name.
			if ((i > 0))
				stringRes = stringRes.Substring(0, i);
			else
				stringRes = "";
			return stringRes;
		}

		public static string GetEmail() {
			string stringRes = "";
			int i = 0;
			GetStringValue(HKCU, @"\ControlPanel\Owner", "Owner", ref stringRes);
			// Skips the first 283 characters of the Owner value and keeps the text up to the next
			// null. If there is no null, the rest of the string is kept; a shorter value has none.
			stringRes = stringRes.Length > 283 ? stringRes.Substring(283) : "";
			i = stringRes.IndexOf("\0");
			if ((i > 0))
				stringRes = stringRes.Substring(0, i);
			return stringRes;
		}


	}
}
