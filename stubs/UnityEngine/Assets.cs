// Engine stand-in for Unity: sprites, textures and asset bundles. Missing art is blank: a bundle
// gives a blank asset of the asked type for any name. Texture2D.LoadImage reads the size of a PNG.
using System;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Takes the size from PNG data; false when the data is not a PNG.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || data.Length < 24) return false;
            for (var i = 0; i < signature.Length; i++)
            {
                if (data[i] != signature[i]) return false;
            }
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }

        internal static Sprite Blank(string name)
        {
            var texture = new Texture2D(2, 2) { name = name };
            return new Sprite { texture = texture, rect = new Rect(0, 0, 2, 2), name = name };
        }
    }

    /// <summary>
    /// A bundle file; its assets are blank ones made by name.
    /// </summary>
    public sealed class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path)
        {
            return File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path) } : null;
        }

        public Object LoadAsset(string name, Type type)
        {
            return EnginePlayer.BlankAsset(name, type);
        }
    }
}
