// Stands in for UnityEngine assets: Texture, Texture2D (keeps the image bytes it is given), AudioClip, Material,
// Shader, AssetBundle (blank placeholder prefabs) and Resources.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        byte[] image = new byte[0];

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        internal Texture2D() : this(2, 2)
        {
        }

        // Keeps the bytes; a PNG's size is read from its header.
        public bool LoadImage(byte[] data)
        {
            image = data ?? new byte[0];
            if (image.Length >= 24 && image[1] == 'P' && image[2] == 'N' && image[3] == 'G')
            {
                width = image[16] << 24 | image[17] << 16 | image[18] << 8 | image[19];
                height = image[20] << 24 | image[21] << 16 | image[22] << 8 | image[23];
            }
            return image.Length > 0;
        }

        public byte[] EncodeToPNG() => (byte[])image.Clone();
    }

    public sealed class AudioClip : Object
    {
    }

    public class Material : Object
    {
        public int renderQueue { get; set; } = 3000;
        public Texture mainTexture { get; set; }
    }

    public sealed class Shader : Object
    {
    }

    public class AssetBundle : Object
    {
        GameObject main;

        // A blank prefab named after the bundle; its components are made on first GetComponent.
        public Object mainAsset => main ??= SceneLoader.MakeAsset(name);

        public AssetBundleRequest LoadAssetAsync(string name) =>
            new AssetBundleRequest { asset = SceneLoader.MakeAsset(System.IO.Path.GetFileNameWithoutExtension(name)), isDone = true, progress = 1f };

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };

        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }
}
