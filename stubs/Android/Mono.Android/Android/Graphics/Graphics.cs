// Stand-in for the phone API (Mono.Android, not available here): Android.Graphics. Bitmaps are blank
// pixel buffers of their size; Compress writes a real (blank) PNG.
using System;
using System.IO;
using System.IO.Compression;
using Android.Content.Res;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }

    public class Paint : Java.Lang.Object
    {
        public Color Color { get; set; }
    }

    public class Bitmap : Java.Lang.Object
    {
        private Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0) throw new Java.Lang.Exception("width and height must be > 0");
            return new Bitmap(width, height);
        }

        /// <summary>Writes the (blank, transparent) bitmap as a PNG.</summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                var row = new byte[Width * 4 + 1];
                for (var y = 0; y < Height; y++) z.Write(row, 0, row.Length);
            }

            var header = new byte[13];
            WriteInt(header, 0, Width);
            WriteInt(header, 4, Height);
            header[8] = 8;
            header[9] = 6;
            stream.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            Chunk(stream, "IHDR", header);
            Chunk(stream, "IDAT", raw.ToArray());
            Chunk(stream, "IEND", Array.Empty<byte>());
            return true;
        }

        private static void Chunk(Stream stream, string type, byte[] data)
        {
            var body = new byte[4 + data.Length];
            for (var i = 0; i < 4; i++) body[i] = (byte)type[i];
            data.CopyTo(body, 4);
            var length = new byte[4];
            WriteInt(length, 0, data.Length);
            stream.Write(length, 0, 4);
            stream.Write(body, 0, body.Length);
            var crc = new byte[4];
            WriteInt(crc, 0, (int)Crc32(body));
            stream.Write(crc, 0, 4);
        }

        private static uint Crc32(byte[] data)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var b in data)
            {
                crc ^= b;
                for (var k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            public static readonly CompressFormat Png = new CompressFormat();
        }

        public sealed class Config : Java.Lang.Object
        {
            public static readonly Config Argb8888 = new Config();
        }
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// The resources and the id are ignored, and this always returns a blank 96×96 bitmap.
        /// Android instead decodes the resource's image and returns null when it cannot.
        /// </summary>
        public static Bitmap DecodeResource(Resources res, int id) => Bitmap.CreateBitmap(96, 96, Bitmap.Config.Argb8888);
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap)
        {
            Width = bitmap.Width;
            Height = bitmap.Height;
        }

        public int Width { get; }
        public int Height { get; }

        /// <summary>
        /// The body is empty, so nothing is drawn, unlike Android, which paints the circle into the
        /// bitmap.
        /// </summary>
        public void DrawCircle(float cx, float cy, float radius, Paint paint)
        {
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public Drawable(int width, int height)
        {
            IntrinsicWidth = width;
            IntrinsicHeight = height;
        }

        public int IntrinsicWidth { get; }
        public int IntrinsicHeight { get; }

        public void SetBounds(int left, int top, int right, int bottom)
        {
        }

        public void Draw(Canvas canvas)
        {
        }
    }
}
