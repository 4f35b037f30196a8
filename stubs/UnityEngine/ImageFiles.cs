// Real image encoders for the stand-in's Texture2D.EncodeToPNG/EncodeToJPG: a PNG (zlib through
// System.IO.Compression) and a baseline JPEG, of the texture's size and pixels.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	internal static class ImageFiles
	{
		public static byte[] EncodePNG(int width, int height, Color32[] pixels)
		{
			MemoryStream raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[y * width + x];
					raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a);
				}
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			BigEndian(ihdr, 0, width); BigEndian(ihdr, 4, height);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// --- baseline JPEG (JFIF): YCbCr without subsampling, the standard tables of the JPEG
		// specification's annex K, quantisation scaled by quality as the IJG library does ---
		static readonly byte[] s_LumaQ = {
			16, 11, 10, 16, 24, 40, 51, 61, 12, 12, 14, 19, 26, 58, 60, 55, 14, 13, 16, 24, 40, 57, 69, 56,
			14, 17, 22, 29, 51, 87, 80, 62, 18, 22, 37, 56, 68, 109, 103, 77, 24, 35, 55, 64, 81, 104, 113, 92,
			49, 64, 78, 87, 103, 121, 120, 101, 72, 92, 95, 98, 112, 100, 103, 99 };
		static readonly byte[] s_ChromaQ = {
			17, 18, 24, 47, 99, 99, 99, 99, 18, 21, 26, 66, 99, 99, 99, 99, 24, 26, 56, 99, 99, 99, 99, 99,
			47, 66, 99, 99, 99, 99, 99, 99 }; // the rest are 99
		// Huffman tables: code counts for lengths 1..16, then the symbols with codes shorter than 16 bits;
		// the AC tables give every other symbol a 16-bit code, in ascending order.
		static readonly byte[] s_DcLumaBits = { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
		static readonly byte[] s_DcChromaBits = { 0, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0 };
		static readonly byte[] s_AcLumaBits = { 0, 2, 1, 3, 3, 2, 4, 3, 5, 5, 4, 4, 0, 0, 1, 125 };
		static readonly byte[] s_AcLumaShort = {
			0x01, 0x02, 0x03, 0x00, 0x04, 0x11, 0x05, 0x12, 0x21, 0x31, 0x41, 0x06, 0x13, 0x51, 0x61, 0x07, 0x22, 0x71, 0x14,
			0x32, 0x81, 0x91, 0xa1, 0x08, 0x23, 0x42, 0xb1, 0xc1, 0x15, 0x52, 0xd1, 0xf0, 0x24, 0x33, 0x62, 0x72, 0x82 };
		static readonly byte[] s_AcChromaBits = { 0, 2, 1, 2, 4, 4, 3, 4, 7, 5, 4, 4, 0, 1, 2, 119 };
		static readonly byte[] s_AcChromaShort = {
			0x00, 0x01, 0x02, 0x03, 0x11, 0x04, 0x05, 0x21, 0x31, 0x06, 0x12, 0x41, 0x51, 0x07, 0x61, 0x71, 0x13, 0x22, 0x32,
			0x81, 0x08, 0x14, 0x42, 0x91, 0xa1, 0xb1, 0xc1, 0x09, 0x23, 0x33, 0x52, 0xf0, 0x15, 0x62, 0x72, 0xd1, 0x0a, 0x16,
			0x24, 0x34, 0xe1, 0x25, 0xf1 };

		class Huffman
		{
			public byte[] bits, values;
			public int[] code = new int[256], length = new int[256];
			public Huffman(byte[] bits, byte[] shortValues, bool ac)
			{
				this.bits = bits;
				System.Collections.Generic.List<byte> v = new System.Collections.Generic.List<byte>(shortValues);
				if (ac)
					for (int sym = 0; sym < 256; sym++)
						if ((sym == 0 || sym == 0xf0 || ((sym & 15) >= 1 && (sym & 15) <= 10)) && !v.Contains((byte)sym)) v.Add((byte)sym);
				if (!ac) for (int sym = 0; sym < 12; sym++) v.Add((byte)sym);
				values = v.ToArray();
				int c = 0, k = 0;
				for (int len = 1; len <= 16; len++, c <<= 1)
					for (int i = 0; i < bits[len - 1]; i++, c++, k++) { code[values[k]] = c; length[values[k]] = len; }
			}
		}

		class BitWriter
		{
			public MemoryStream s;
			int m_Acc, m_Count;
			public BitWriter(MemoryStream s) { this.s = s; }
			public void Write(int value, int count)
			{
				for (int i = count - 1; i >= 0; i--)
				{
					m_Acc = (m_Acc << 1) | ((value >> i) & 1);
					if (++m_Count == 8) { s.WriteByte((byte)m_Acc); if (m_Acc == 0xff) s.WriteByte(0); m_Acc = 0; m_Count = 0; }
				}
			}
			public void Flush() { while (m_Count != 0) Write(1, 1); }
		}

		public static byte[] EncodeJPG(int width, int height, Color32[] pixels, int quality)
		{
			quality = Math.Max(1, Math.Min(100, quality));
			int scale = quality < 50 ? 5000 / quality : 200 - 2 * quality;
			int[] zigzag = new int[64];
			for (int i = 0, d = 0; d < 15; d++)
				for (int j = 0; j <= d; j++)
				{
					int a = d % 2 == 0 ? d - j : j, b = d - a; // row, column
					if (a < 8 && b < 8) zigzag[i++] = a * 8 + b;
				}
			int[][] q = new int[2][];
			for (int t = 0; t < 2; t++)
			{
				q[t] = new int[64];
				for (int i = 0; i < 64; i++)
				{
					int baseQ = t == 0 ? s_LumaQ[i] : i < 32 ? s_ChromaQ[i] : 99;
					q[t][i] = Math.Max(1, Math.Min(255, (baseQ * scale + 50) / 100));
				}
			}
			Huffman[] dc = { new Huffman(s_DcLumaBits, new byte[0], false), new Huffman(s_DcChromaBits, new byte[0], false) };
			Huffman[] ac = { new Huffman(s_AcLumaBits, s_AcLumaShort, true), new Huffman(s_AcChromaBits, s_AcChromaShort, true) };

			MemoryStream o = new MemoryStream();
			o.Write(new byte[] { 0xff, 0xd8, 0xff, 0xe0, 0, 16, (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 }, 0, 20);
			for (int t = 0; t < 2; t++)
			{
				o.Write(new byte[] { 0xff, 0xdb, 0, 67, (byte)t }, 0, 5);
				for (int i = 0; i < 64; i++) o.WriteByte((byte)q[t][zigzag[i]]);
			}
			o.Write(new byte[] { 0xff, 0xc0, 0, 17, 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 3,
				1, 0x11, 0, 2, 0x11, 1, 3, 0x11, 1 }, 0, 19);
			for (int t = 0; t < 4; t++)
			{
				Huffman h = t < 2 ? dc[t] : ac[t - 2];
				int len = 2 + 1 + 16 + h.values.Length;
				o.Write(new byte[] { 0xff, 0xc4, (byte)(len >> 8), (byte)len, (byte)(t < 2 ? t : 0x10 | (t - 2)) }, 0, 5);
				o.Write(h.bits, 0, 16);
				o.Write(h.values, 0, h.values.Length);
			}
			o.Write(new byte[] { 0xff, 0xda, 0, 12, 3, 1, 0x00, 2, 0x11, 3, 0x11, 0, 63, 0 }, 0, 14);

			double[] cos = new double[64];
			for (int x = 0; x < 8; x++)
				for (int u = 0; u < 8; u++) cos[x * 8 + u] = Math.Cos((2 * x + 1) * u * Math.PI / 16) * (u == 0 ? Math.Sqrt(0.5) : 1);
			BitWriter w = new BitWriter(o);
			int[] prevDc = new int[3];
			double[][] block = { new double[64], new double[64], new double[64] };
			double[] tmp = new double[64];
			for (int by = 0; by < height; by += 8)
				for (int bx = 0; bx < width; bx += 8)
				{
					for (int y = 0; y < 8; y++)
						for (int x = 0; x < 8; x++)
						{
							// Texture rows run bottom-up; the JPEG's run top-down. Edges repeat the last pixel.
							int px = Math.Min(bx + x, width - 1), py = height - 1 - Math.Min(by + y, height - 1);
							Color32 c = pixels[py * width + px];
							block[0][y * 8 + x] = 0.299 * c.r + 0.587 * c.g + 0.114 * c.b - 128;
							block[1][y * 8 + x] = -0.168736 * c.r - 0.331264 * c.g + 0.5 * c.b;
							block[2][y * 8 + x] = 0.5 * c.r - 0.418688 * c.g - 0.081312 * c.b;
						}
					for (int comp = 0; comp < 3; comp++)
					{
						double[] f = block[comp];
						for (int y = 0; y < 8; y++) // rows: tmp[y][u]
							for (int u = 0; u < 8; u++)
							{
								double sum = 0;
								for (int x = 0; x < 8; x++) sum += f[y * 8 + x] * cos[x * 8 + u];
								tmp[y * 8 + u] = sum / 2;
							}
						int[] coef = new int[64];
						for (int v = 0; v < 8; v++) // columns: F[v][u]
							for (int u = 0; u < 8; u++)
							{
								double sum = 0;
								for (int y = 0; y < 8; y++) sum += tmp[y * 8 + u] * cos[y * 8 + v];
								int i = v * 8 + u;
								coef[i] = (int)Math.Round(sum / 2 / q[comp == 0 ? 0 : 1][i]);
							}
						int t = comp == 0 ? 0 : 1;
						int diff = coef[0] - prevDc[comp];
						prevDc[comp] = coef[0];
						WriteValue(w, dc[t], 0, diff);
						int run = 0;
						for (int k = 1; k < 64; k++)
						{
							int a = coef[zigzag[k]];
							if (a == 0) { run++; continue; }
							for (; run >= 16; run -= 16) w.Write(ac[t].code[0xf0], ac[t].length[0xf0]);
							WriteValue(w, ac[t], run, a);
							run = 0;
						}
						if (run > 0) w.Write(ac[t].code[0], ac[t].length[0]);
					}
				}
			w.Flush();
			o.WriteByte(0xff); o.WriteByte(0xd9);
			return o.ToArray();
		}
		// A Huffman-coded (run, size) symbol followed by the value's size bits (negative values as value - 1).
		static void WriteValue(BitWriter w, Huffman h, int run, int value)
		{
			int size = 0;
			for (int m = Math.Abs(value); m > 0; m >>= 1) size++;
			int sym = (run << 4) | size;
			w.Write(h.code[sym], h.length[sym]);
			if (size > 0) w.Write(value < 0 ? value + (1 << size) - 1 : value, size);
		}

		static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4];
			BigEndian(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] td = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) td[i] = (byte)type[i];
			Array.Copy(data, 0, td, 4, data.Length);
			s.Write(td, 0, td.Length);
			byte[] crc = new byte[4];
			BigEndian(crc, 0, (int)Crc(td));
			s.Write(crc, 0, 4);
		}
		static uint Crc(byte[] data)
		{
			uint c = 0xffffffff;
			foreach (byte b in data)
			{
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xedb88320 ^ (c >> 1) : c >> 1;
			}
			return c ^ 0xffffffff;
		}
	}
}
