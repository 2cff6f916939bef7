// A plain stand-in for the Unity engine: Resources.Load, from the files under the output folder's Resources/
// (text assets, placeholder audio and textures) and from the prefabs the host registered by name.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject prefab;
            if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && Engine.prefabs.TryGetValue(path, out prefab) && prefab != null)
                return prefab;
            string file = FindFile(path);
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object asset;
            if (systemTypeInstance == typeof(AudioClip) || (systemTypeInstance == typeof(Object) && (ext == ".wav" || ext == ".mp3" || ext == ".ogg")))
                asset = new AudioClip();
            else if (systemTypeInstance == typeof(Texture2D) || systemTypeInstance == typeof(Texture) || (systemTypeInstance == typeof(Object) && (ext == ".png" || ext == ".jpg")))
                asset = new Texture2D(2, 2);
            else if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                asset = new TextAsset(File.ReadAllBytes(file));
            else
                return null;
            asset.name = Path.GetFileName(path);
            return asset;
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(full);
            // The first file with that base name is taken whatever its extension, whereas Unity
            // picks the same-named asset whose type was asked for.
            foreach (string f in Directory.GetFiles(dir))
                if (Path.GetFileNameWithoutExtension(f) == name) return f;
            return null;
        }

    }
}
