// Stand-in for Unity's textures (Texture, Texture2D, RenderTexture): sizes and pixels kept in memory; nothing is rendered.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine;

public enum TextureFormat
{
    Alpha8 = 1,
    RGB24 = 3,
    RGBA32 = 4,
    ARGB32 = 5
}

public class Texture : Object
{
    public int width { get; set; }
    public int height { get; set; }
}

public class Texture2D : Texture
{
    TextureFormat _format;
    // RGBA, 4 bytes a pixel, row 0 at the bottom as in the engine.
    byte[] _pixels;

    /// <summary>Placeholder texture (missing art): 1x1.</summary>
    public Texture2D() : this(1, 1)
    {
    }

    public Texture2D(int p_width, int p_height) : this(p_width, p_height, TextureFormat.RGBA32, true)
    {
    }

    public Texture2D(int p_width, int p_height, TextureFormat p_format, bool p_mipChain)
    {
        width = p_width;
        height = p_height;
        _format = p_format;
        // Every format gets four bytes a pixel and p_mipChain is ignored, so no mip levels exist;
        // Unity sizes the data by format and builds a mip chain when asked.
        _pixels = new byte[p_width * p_height * 4];
    }

    /// <summary>Reads a rectangle of RenderTexture.active into the texture; nothing is rendered, so the pixels read are opaque black.</summary>
    public void ReadPixels(Rect p_source, int p_destX, int p_destY, bool p_recalculateMipMaps = true)
    {
        // Only the source size is used: its x and y are ignored, and so is p_recalculateMipMaps,
        // whereas Unity reads the rectangle at that position.
        int w = (int)p_source.width;
        int h = (int)p_source.height;
        for (int y = Math.Max(0, p_destY); y < Math.Min(height, p_destY + h); y++)
        {
            for (int x = Math.Max(0, p_destX); x < Math.Min(width, p_destX + w); x++)
            {
                int i = (y * width + x) * 4;
                _pixels[i] = 0;
                _pixels[i + 1] = 0;
                _pixels[i + 2] = 0;
                _pixels[i + 3] = 255;
            }
        }
    }

    /// <summary>
    /// Empty, unlike Unity, where Apply uploads the pixels to the GPU and can drop the readable
    /// copy; here the pixels stay readable.
    /// </summary>
    public void Apply(bool p_updateMipmaps = true, bool p_makeNoLongerReadable = false)
    {
    }

    /// <summary>A PNG of the texture: RGB for RGB24, RGBA otherwise.</summary>
    public byte[] EncodeToPNG()
    {
        bool alpha = _format != TextureFormat.RGB24;
        int channels = alpha ? 4 : 3;
        byte[] raw = new byte[height * (1 + width * channels)];
        int o = 0;
        // PNG rows go top to bottom.
        for (int y = height - 1; y >= 0; y--)
        {
            raw[o++] = 0;
            for (int x = 0; x < width; x++)
            {
                int i = (y * width + x) * 4;
                for (int c = 0; c < channels; c++)
                {
                    raw[o++] = _pixels[i + c];
                }
            }
        }

        MemoryStream compressed = new MemoryStream();
        using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Fastest, true))
        {
            zlib.Write(raw, 0, raw.Length);
        }

        MemoryStream png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
        byte[] header = new byte[13];
        WriteInt(header, 0, (uint)width);
        WriteInt(header, 4, (uint)height);
        header[8] = 8;
        header[9] = (byte)(alpha ? 6 : 2);
        WriteChunk(png, "IHDR", header);
        WriteChunk(png, "IDAT", compressed.ToArray());
        WriteChunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void WriteChunk(Stream p_stream, string p_type, byte[] p_data)
    {
        byte[] chunk = new byte[p_data.Length + 12];
        WriteInt(chunk, 0, (uint)p_data.Length);
        for (int i = 0; i < 4; i++)
        {
            chunk[4 + i] = (byte)p_type[i];
        }
        Buffer.BlockCopy(p_data, 0, chunk, 8, p_data.Length);
        WriteInt(chunk, 8 + p_data.Length, Crc(chunk, 4, p_data.Length + 4));
        p_stream.Write(chunk, 0, chunk.Length);
    }

    static void WriteInt(byte[] p_buffer, int p_offset, uint p_value)
    {
        p_buffer[p_offset] = (byte)(p_value >> 24);
        p_buffer[p_offset + 1] = (byte)(p_value >> 16);
        p_buffer[p_offset + 2] = (byte)(p_value >> 8);
        p_buffer[p_offset + 3] = (byte)p_value;
    }

    static uint[] s_crcTable;

    static uint Crc(byte[] p_buffer, int p_offset, int p_count)
    {
        if (s_crcTable == null)
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            s_crcTable = table;
        }
        uint crc = 0xFFFFFFFFu;
        for (int i = p_offset; i < p_offset + p_count; i++)
        {
            crc = s_crcTable[(crc ^ p_buffer[i]) & 0xFF] ^ (crc >> 8);
        }
        return crc ^ 0xFFFFFFFFu;
    }
}

public class RenderTexture : Texture
{
    public static RenderTexture active { get; set; }

    public RenderTexture(int p_width, int p_height, int p_depth)
    {
        width = p_width;
        height = p_height;
    }
}
