/*
 * Converts blobs to and from a length-prefixed byte layout. Each blob is a 4-byte length from
 * BitConverter, in machine byte order, followed by its bytes. A null or empty blob is written as a
 * zero length with no payload. An ink picture is two such blobs, Data then BackImage. The decoding
 * methods take base64 text and walk the blobs with a shared index.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DallaVo.Data
{
    internal static class DwBlobConvert
    {
        public static byte[] ToDwByteArray(InkPicture inkPicture)
        {
            List<byte> lstByte = new List<byte>();
            AddBytes(lstByte, inkPicture.Data);
            AddBytes(lstByte, inkPicture.BackImage);
            return lstByte.ToArray();
        }

        public static byte[] ToDwByteArray(byte[] bytes)
        {
            List<byte> lstByte = new List<byte>();
            AddBytes(lstByte, bytes);
            return lstByte.ToArray();
        }

        /// <summary>
        /// Returns only the first blob's payload without its length prefix, or null when that blob
        /// is empty.
        /// </summary>
        public static byte[] ToDwByteArray(string base64String)
        {
            byte[] bytes = Convert.FromBase64String(base64String);
            int index = 0;
            return GetBytes(bytes, ref index);
        }

        public static InkPicture ToInkPicture(string base64String)
        {
            byte[] bytes = Convert.FromBase64String(base64String);
            int index = 0;
            // Data and BackImage must be read in this order, because each GetBytes call advances
            // the shared index.
            return new InkPicture { Data = GetBytes(bytes, ref index), BackImage = GetBytes(bytes, ref index) };
        }

        public static string ToString(string base64String)
        {
            byte[] bytes = Convert.FromBase64String(base64String);
            int index = 0;
            bytes = GetBytes(bytes, ref index);
            // An empty first blob gives an empty string; otherwise its payload is decoded as
            // UTF-8.
            return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes);
        }

        private static void AddBytes(List<byte> list, byte[] data)
        {
            // The zero-filled buffer doubles as the prefix for empty input. For example, 3 bytes
            // of data become 7 bytes (length 3, then the data), and null becomes 4 zero bytes.
            byte[] bytes = new byte[4];
            if (data != null && data.Length > 0)
            {
                Array.Copy(BitConverter.GetBytes(data.Length), bytes, 4);
                list.AddRange(bytes);
                list.AddRange(data);
            }
            else
                list.AddRange(bytes);
        }

        /// <summary>
        /// Reads the length at startIndex, moves past it, then copies and moves past the payload,
        /// leaving the index on the next blob. If fewer than 4 bytes remain, Array.Copy throws
        /// ArgumentException.
        /// </summary>
        private static byte[] GetBytes(byte[] bytes, ref int startIndex)
        {
            byte[] length = new byte[4];
            Array.Copy(bytes, startIndex, length, 0, 4);
            int blobLen = BitConverter.ToInt32(length, 0);
            startIndex += length.Length;
            // A zero or negative length, or no bytes left after the prefix, yields null; the index
            // has still moved past the prefix.
            if (blobLen > 0 && startIndex < bytes.Length)
            {
                // A length larger than the bytes remaining is rejected as malformed.
                if (blobLen > bytes.Length - startIndex)
                    throw new FormatException();
                byte[] b = new byte[blobLen];
                Array.Copy(bytes, startIndex, b, 0, blobLen);
                startIndex += blobLen;
                return b;
            }
            return null;
        }
    }
}
