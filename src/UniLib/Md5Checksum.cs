using System;
using System.Security.Cryptography;
using System.IO;

namespace UniLib
{
    public static class Md5Checksum
    {
        /// <summary>
        /// Returns the lowercase hex MD5 digest (32 characters), or an empty string if hashing
        /// throws.
        /// </summary>
        public static string FromMemory(byte[] data)
        {
            try
            {
                return BitConverter.ToString(MD5.Create().
                    ComputeHash(data)).Replace("-", "").ToLower();
            }
            catch (Exception)
            {
            }
            return "";
        }
        /// <summary>
        /// Reads the whole file into memory; any read or hash error yields an empty string.
        /// </summary>
        public static string FromFile(string filename)
        {
            try
            {
                byte[] data = File.ReadAllBytes(filename);
                return BitConverter.ToString(MD5.Create().
                    ComputeHash(data)).Replace("-", "").ToLower();
            }
            catch (Exception)
            {
            }
            return "";
        }
    }
}
