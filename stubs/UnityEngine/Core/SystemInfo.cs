// Stand-in for Unity's SystemInfo (UnityEngine): deviceUniqueIdentifier, a stable id of this machine and user (hex
// SHA-1 of the machine name and the user name).
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		static string s_DeviceUniqueIdentifier;

		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_DeviceUniqueIdentifier == null)
				{
					byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
					s_DeviceUniqueIdentifier = Convert.ToHexString(hash).ToLowerInvariant();
				}
				return s_DeviceUniqueIdentifier;
			}
		}
	}
}
