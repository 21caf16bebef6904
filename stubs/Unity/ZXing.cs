// Stand-in for the Unity build of ZXing's BarcodeWriter: ZXing.Net's BarcodeWriter<Color32[]>
// with a renderer that turns the bit matrix into black and white Color32, bottom row first as
// Texture2D.SetPixels32 expects.
using UnityEngine;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    public class BarcodeWriter : BarcodeWriter<Color32[]>
    {
        public BarcodeWriter() { Renderer = new Color32Renderer(); }

        class Color32Renderer : IBarcodeRenderer<Color32[]>
        {
            public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content) =>
                Render(matrix, format, content, null);

            public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
            {
                int w = matrix.Width, h = matrix.Height;
                var black = new Color32(0, 0, 0, 255);
                var white = new Color32(255, 255, 255, 255);
                var result = new Color32[w * h];
                for (int y = 0; y < h; y++)
                    for (int x = 0; x < w; x++)
                        result[(h - 1 - y) * w + x] = matrix[x, y] ? black : white;
                return result;
            }
        }
    }
}
