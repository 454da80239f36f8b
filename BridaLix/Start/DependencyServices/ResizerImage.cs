/*
 * Decodes encoded image bytes, scales them to the requested size with linear filtering and
 * mipmaps, and re-encodes the result as JPEG at quality 90.
 */
using System;
using BridaLix.DependencyServices;
using SkiaSharp;

namespace BridaLix.Start
{
    /// <summary>Resizes encoded image bytes to the given size with SkiaSharp and returns them as JPEG.</summary>
    public class ResizerImage : IResizerImage
    {
        public byte[] Resize(byte[] image, float width, float height)
        {
            // Bytes that cannot be decoded throw ArgumentException. Sizes are cut to whole pixels
            // and kept at 1 or more, so 0.7 by 0 gives 1 by 1.
            using (var original = SKBitmap.Decode(image) ?? throw new ArgumentException("Not an image.", nameof(image)))
            using (var resized = original.Resize(new SKImageInfo(Math.Max(1, (int)width), Math.Max(1, (int)height)), new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear)))
            using (var picture = SKImage.FromBitmap(resized))
            using (var data = picture.Encode(SKEncodedImageFormat.Jpeg, 90))
            {
                return data.ToArray();
            }
        }
    }
}
