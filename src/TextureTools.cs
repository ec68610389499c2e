/*
 * Scales a texture to a requested size, keeping its aspect ratio by cropping the excess evenly
 * from the wider side, using bilinear filtering. Every target pixel blends the four nearest source
 * pixels, and a new texture is returned with mipmaps rebuilt.
 */
using UnityEngine;

public class TextureTools {
    public static Texture2D ResampleAndCrop(Texture2D source, int targetWidth, int targetHeight) {
        int sourceWidth = source.width;
        int sourceHeight = source.height;
        float sourceAspect = (float)sourceWidth / sourceHeight;

        float targetAspect = (float)targetWidth / targetHeight;

        int xOffset = 0;
        int yOffset = 0;

        float factor = 1;
        // If the source is wider than the target shape, height sets the scale and half the spare
        // width is skipped, e.g. 400x200 to 100x100 gives factor 0.5 and xOffset 100.
        if (sourceAspect > targetAspect) {
            factor = (float)targetHeight / sourceHeight; 
            xOffset = (int) ((sourceWidth - sourceHeight * targetAspect) * 0.5f); 
        } else {
            factor = (float)targetWidth / sourceWidth;
            yOffset = (int)((sourceHeight - sourceWidth / targetAspect) * 0.5f); 
        }

        Color32[] data = source.GetPixels32();
        Color32[] data2 = new Color32[targetWidth * targetHeight];

        for (int y = 0; y < targetHeight; y++) {
            for (int x = 0; x < targetWidth; x++) {
                // Maps the target pixel back into source space and clamps it to the last valid
                // source pixel.
                var p = new Vector2(Mathf.Clamp(xOffset + x / factor, 0, sourceWidth - 1), Mathf.Clamp(yOffset + y / factor, 0, sourceHeight - 1));

  
                int x1 = (int)p.x;
                int x2 = Mathf.Min(x1 + 1, sourceWidth - 1);
                int y1 = (int)p.y;
                int y2 = Mathf.Min(y1 + 1, sourceHeight - 1);

                // Pixels are stored row by row, so rows become array offsets.
                y1 *= sourceWidth;
                y2 *= sourceWidth;

                Color32 c11 = data[x1 + y1];
                Color32 c12 = data[x1 + y2];
                Color32 c21 = data[x2 + y1];
                Color32 c22 = data[x2 + y2];

                float xx = p.x - (int)p.x;
                float yy = p.y - (int)p.y;

                // The weights sum to 1, so each channel stays within 0 to 255 before the byte cast
                // truncates it.
                float w11 = (1 - xx) * (1 - yy);
                float w12 = (1 - xx) * yy;
                float w21 = xx * (1 - yy);
                float w22 = xx * yy;

                float r = c11.r * w11 + c12.r * w12 + c21.r * w21 + c22.r * w22;
                float g = c11.g * w11 + c12.g * w12 + c21.g * w21 + c22.g * w22;
                float b = c11.b * w11 + c12.b * w12 + c21.b * w21 + c22.b * w22;
                float a = c11.a * w11 + c12.a * w12 + c21.a * w21 + c22.a * w22;

                int p2 = x + y * targetWidth;
                data2[p2].r = (byte)r;
                data2[p2].g = (byte)g;
                data2[p2].b = (byte)b;
                data2[p2].a = (byte)a;
            }
        }

        var resampled = new Texture2D(targetWidth, targetHeight);
        resampled.SetPixels32(data2);
        resampled.Apply(true);

        return resampled;
    }
}
