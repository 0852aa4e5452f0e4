// Part of the engine stand-in: UnityEngine.Resources over a registry the host fills; unregistered art comes back as a blank placeholder of that name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> built = new Dictionary<string, Object>();
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        // Host API: the asset at `path` (as given to Load, without extension). A builder runs once, at the first Load, inside Engine.BuildAsset.
        public static void Register(string path, Object asset) => Register(path, () => asset);
        public static void Register(string path, Func<Object> builder) { builders[path] = builder; built.Remove(path); loaded.Clear(); }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (loaded.TryGetValue((path, systemTypeInstance), out var o) && o) return o;
            if (builders.TryGetValue(path, out var build))
            {
                if (!built.TryGetValue(path, out var asset) || !asset) built[path] = asset = Engine.BuildAsset(build);
                o = Convert(asset, systemTypeInstance);
            }
            else o = Placeholder(path.Substring(path.LastIndexOf('/') + 1), systemTypeInstance);
            if (o != null) loaded[(path, systemTypeInstance)] = o;
            return o;
        }

        // A texture also loads as a sprite and a sprite as its texture, as imported sprites do in Unity.
        internal static Object Convert(Object asset, Type type)
        {
            if (asset == null || type.IsInstanceOfType(asset)) return asset;
            if (type == typeof(Sprite) && asset is Texture2D t) return Sprite.Create(t, new Rect(0f, 0f, t.width, t.height), new Vector2(0.5f, 0.5f));
            if (type == typeof(Texture2D) && asset is Sprite s) return s.texture;
            return null;
        }

        internal static Object Placeholder(string name, Type type)
        {
            Object o = null;
            if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(8, 8);
            else if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(8, 8) { name = name }, new Rect(0f, 0f, 8f, 8f), new Vector2(0.5f, 0.5f));
            else if (type == typeof(AudioClip)) o = new AudioClip(name);
            else if (type == typeof(Material)) o = new Material(name);
            else if (type == typeof(AnimationClip)) o = new AnimationClip();
            if (o != null) o.name = name;
            return o;
        }
    }
}
