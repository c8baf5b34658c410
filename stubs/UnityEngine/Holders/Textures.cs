// Stand-in for UnityEngine's Texture, Texture2D and RenderTexture (Unity engine, not available here): plain holders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>
    /// Unity's Texture2D has no parameterless constructor; the 4x4 default exists only in this
    /// stub.
    /// </summary>
    public class Texture2D : Texture
    {
        Color[] pixels;

        // Blank placeholder: 4x4 transparent.
        public Texture2D()
            : this(4, 4)
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != width * height)
            {
                throw new ArgumentException("Array size must be width*height of the texture.");
            }
            pixels = (Color[])colors.Clone();
        }
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> releasedTemporaries = new List<RenderTexture>();

        public int depth;
        public RenderTextureFormat format;

        // Graphics.Blit calls into this texture since the last DiscardContents, and the last pass used.
        public int blitCount;
        public int lastBlitPass = -1;

        public RenderTexture()
            : this(4, 4, 0)
        {
        }

        public RenderTexture(int width, int height, int depth)
            : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        // Reuses a released temporary of the same size and format, as Unity's pool does.
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            // Unity's pool destroys temporaries that stay unused for a few frames, but here a
            // released texture stays in this list until a request matches it.
            for (int i = 0; i < releasedTemporaries.Count; i++)
            {
                RenderTexture t = releasedTemporaries[i];
                if (t.width == width && t.height == height && t.depth == depthBuffer && t.format == format)
                {
                    releasedTemporaries.RemoveAt(i);
                    return t;
                }
            }
            return new RenderTexture(width, height, depthBuffer, format);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !releasedTemporaries.Contains(temp))
            {
                temp.DiscardContents();
                releasedTemporaries.Add(temp);
            }
        }

        public void DiscardContents()
        {
            blitCount = 0;
            lastBlitPass = -1;
        }
    }
}
