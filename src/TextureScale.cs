using UnityEngine;

/// <summary>
/// Resizes a texture in place.
/// </summary>
public class TextureScale
{
    /// <summary>
    /// Bilinear resampling: each new pixel's centre is mapped into the old image and blended from
    /// the four nearest old pixels; positions past the edges take the edge pixels.
    /// </summary>
    public static void Bilinear(Texture2D tex, int width, int height)
    {
        Color[] pixels = tex.GetPixels();
        int w = tex.width;
        int h = tex.height;
        Color[] result = new Color[width * height];
        float scaleX = (float)w / width;
        float scaleY = (float)h / height;
        for (int y = 0; y < height; y++)
        {
            float fy = Mathf.Clamp((y + 0.5f) * scaleY - 0.5f, 0, h - 1);
            int y0 = (int)fy;
            int y1 = Mathf.Min(y0 + 1, h - 1);
            float ty = fy - y0;
            for (int x = 0; x < width; x++)
            {
                float fx = Mathf.Clamp((x + 0.5f) * scaleX - 0.5f, 0, w - 1);
                int x0 = (int)fx;
                int x1 = Mathf.Min(x0 + 1, w - 1);
                float tx = fx - x0;
                Color bottom = Color.Lerp(pixels[y0 * w + x0], pixels[y0 * w + x1], tx);
                Color top = Color.Lerp(pixels[y1 * w + x0], pixels[y1 * w + x1], tx);
                result[y * width + x] = Color.Lerp(bottom, top, ty);
            }
        }
        tex.Resize(width, height);
        tex.SetPixels(result);
        tex.Apply();
    }
}
