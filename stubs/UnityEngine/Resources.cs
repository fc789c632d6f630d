// Stand-in for the Unity engine: Resources. Text resources are read from the "Resources" folder beside
// the program (path plus .txt, .json, .xml, .csv, .bytes or .gz); a missing one loads as null. Art and
// prefabs load as blank placeholders (a prefab is an empty GameObject outside the scene).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_Extensions = { "", ".txt", ".json", ".xml", ".csv", ".bytes", ".gz" };

        static TextAsset LoadText(string path)
        {
            var root = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (var ext in s_Extensions)
            {
                var file = Path.Combine(root, path + ext);
                if (File.Exists(file))
                    return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(path) };
            }
            return null;
        }

        public static Object Load(string path)
        {
            return (Object)LoadText(path) ?? GameObject.CreatePrefabPlaceholder(Path.GetFileName(path));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(TextAsset))
                return LoadText(path);
            if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object))
                return Load(path);
            if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance))
                return ScriptableObject.CreateInstance(systemTypeInstance);
            if (typeof(Component).IsAssignableFrom(systemTypeInstance))
                return GameObject.CreatePrefabPlaceholder(Path.GetFileName(path)).AddComponent(systemTypeInstance);
            try
            {
                var o = (Object)Activator.CreateInstance(systemTypeInstance, true);
                o.name = Path.GetFileName(path);
                return o;
            }
            catch (MissingMethodException)
            {
                return null;
            }
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }
}
