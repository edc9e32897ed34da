// Stand-in helper (not a Unity API) behind Texture2D.EncodeToPNG and LoadImage: writes an RGBA PNG, reads a PNG's size.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    internal static class Png
    {
        static readonly byte[] s_Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        static readonly uint[] s_CrcTable = MakeCrcTable();

        // Pixels are stored bottom row first, as Unity's textures are; PNG rows run top down.
        public static byte[] Encode(int width, int height, Color32[] pixels)
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * 4];
                for (int y = height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < width; x++)
                    {
                        Color32 c = pixels[y * width + x];
                        int o = 1 + x * 4;
                        row[o] = c.r; row[o + 1] = c.g; row[o + 2] = c.b; row[o + 3] = c.a;
                    }
                    z.Write(row, 0, row.Length);
                }
            }

            var png = new MemoryStream();
            png.Write(s_Signature, 0, s_Signature.Length);
            var header = new byte[13];
            WriteUInt(header, 0, (uint)width);
            WriteUInt(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>
        /// Reads only the size from the IHDR header and checks no CRC, so the pixels that Unity's
        /// LoadImage would decode are never read.
        /// </summary>
        public static bool TryReadSize(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (data == null || data.Length < 24) return false;
            for (int i = 0; i < s_Signature.Length; i++) if (data[i] != s_Signature[i]) return false;
            if (data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R') return false;
            width = (int)ReadUInt(data, 16);
            height = (int)ReadUInt(data, 20);
            return width > 0 && height > 0;
        }

        static void WriteChunk(Stream s, string type, byte[] body)
        {
            var head = new byte[8];
            WriteUInt(head, 0, (uint)body.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(body, 0, body.Length);
            uint crc = Crc(0xFFFFFFFFu, head, 4, 4);
            crc = Crc(crc, body, 0, body.Length) ^ 0xFFFFFFFFu;
            var tail = new byte[4];
            WriteUInt(tail, 0, crc);
            s.Write(tail, 0, 4);
        }

        static uint Crc(uint crc, byte[] buffer, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++) crc = s_CrcTable[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }

        static uint[] MakeCrcTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                table[n] = c;
            }
            return table;
        }

        static void WriteUInt(byte[] b, int o, uint v)
        {
            b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v;
        }

        static uint ReadUInt(byte[] b, int o)
        {
            return ((uint)b[o] << 24) | ((uint)b[o + 1] << 16) | ((uint)b[o + 2] << 8) | b[o + 3];
        }
    }
}
