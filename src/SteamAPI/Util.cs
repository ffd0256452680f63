/*
 * Converts between .NET strings and the null-terminated UTF-8 byte arrays that the native calls
 * use.
 */
using System;
using System.Text;

namespace SteamTest.SteamAPI
{
	public class Util
	{
		public static string BytesToString(byte[] bytes)
		{
			// With no zero byte, or a zero at index 0, the result is empty.
			var count = Array.IndexOf(bytes, (byte)0);

			if (count > 0)
				return Encoding.UTF8.GetString(bytes, 0, count);
			else
				return "";
		}

		public static byte[] StringToUTF8Bytes(string str)
		{
			// Null and empty both become a lone terminator. Otherwise, for example, é takes 2
			// bytes plus the terminator, giving 3.
			if (string.IsNullOrEmpty(str))
				return new byte[1];

			var byteCount = Encoding.UTF8.GetByteCount(str);
			var data = new byte[byteCount + 1];

			Encoding.UTF8.GetBytes(str, 0, str.Length, data, 0);

			data[byteCount] = 0;

			return data;
		}
	}
}
