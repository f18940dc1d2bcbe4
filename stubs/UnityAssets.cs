// Stand-in for the Unity engine (UnityEngine): assets and Resources.Load from the output's Resources/
// folder, by extension (.json/.txt a TextAsset, .prefab a GameObject template, .asset a
// ScriptableObject, .wav an AudioClip), serialized fields, WWW, sound, Playables and Timeline.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// There is no sound device here: nothing is heard.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            Object asset = null;
            switch (Path.GetExtension(file))
            {
                case ".json":
                case ".txt":
                    asset = new TextAsset(File.ReadAllText(file));
                    break;
                case ".prefab":
                    asset = Serializer.Build(JsonDocument.Parse(File.ReadAllText(file)).RootElement);
                    break;
                case ".asset":
                    asset = (Object)Activator.CreateInstance(systemTypeInstance);
                    Serializer.Apply(asset, JsonDocument.Parse(File.ReadAllText(file)).RootElement);
                    break;
                case ".wav":
                    // The .wav file is not read, so the clip carries no samples, unlike Unity,
                    // which imports the audio data.
                    asset = new AudioClip();
                    break;
            }
            if (asset == null || !systemTypeInstance.IsInstanceOfType(asset))
            {
                return null;
            }
            return asset;
        }
    }

    /// <summary>
    /// Serialized fields as Unity's serializer sees them: public or [SerializeField], not
    /// [NonSerialized], base classes included.
    /// </summary>
    static class Serializer
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Readonly fields pass this test here, whereas Unity's serializer skips
                    // readonly, const and static fields. The instance-only binding flags above
                    // already leave out static and const fields.
                    if (!field.IsNotSerialized && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                    {
                        yield return field;
                    }
                }
            }
        }

        /// <summary>
        /// Null arrays, lists and [Serializable] classes get an empty instance.
        /// </summary>
        internal static void FillEmpty(object target)
        {
            foreach (FieldInfo field in Fields(target.GetType()))
            {
                Type type = field.FieldType;
                if (field.GetValue(target) == null && !typeof(Object).IsAssignableFrom(type) && type != typeof(string)
                    && (type.IsArray || typeof(IList).IsAssignableFrom(type) || type.IsSerializable && type.IsClass && !typeof(Delegate).IsAssignableFrom(type)))
                {
                    field.SetValue(target, type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type));
                }
            }
        }

        internal static void Copy(object from, object to)
        {
            foreach (FieldInfo field in Fields(from.GetType()))
            {
                field.SetValue(to, field.GetValue(from));
            }
        }

        /// <summary>
        /// Sets the fields (or, on a transform, the properties) named in the JSON object.
        /// </summary>
        internal static void Apply(object target, JsonElement values)
        {
            foreach (JsonProperty value in values.EnumerateObject())
            {
                FieldInfo field = Fields(target.GetType()).FirstOrDefault(f => f.Name == value.Name);
                PropertyInfo property = target.GetType().GetProperty(value.Name);
                Type type = field?.FieldType ?? property.PropertyType;
                object converted = JsonSerializer.Deserialize(value.Value.GetRawText(), type, options);
                if (field != null)
                {
                    field.SetValue(target, converted);
                }
                else
                {
                    property.SetValue(target, converted);
                }
            }
        }

        /// <summary>
        /// A prefab template: name, active, components by type name with their values, children.
        /// </summary>
        internal static GameObject Build(JsonElement node)
        {
            GameObject go = new GameObject(node.GetProperty("name").GetString(), true);
            if (node.TryGetProperty("active", out JsonElement active))
            {
                go.SetActive(active.GetBoolean());
            }
            if (node.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonProperty component in components.EnumerateObject())
                {
                    Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(component.Name)).First(t => t != null);
                    Apply(go.GetComponent(type) ?? go.AddComponent(type), component.Value);
                }
            }
            if (node.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                {
                    Build(child).transform.SetParent(go.transform, false);
                }
            }
            return go;
        }
    }

    /// <summary>
    /// A real GET; text waits for the answer. Like every web request here it honours http_proxy.
    /// </summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<string> request;

        public WWW(string url)
        {
            request = client.GetStringAsync(url);
        }

        public bool isDone => request.IsCompleted;

        public string text => request.GetAwaiter().GetResult();

        public void Dispose()
        {
            request.Dispose();
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>
    /// NetworkManager only names this namespace; this type makes it exist.
    /// </summary>
    static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Playables
{
    public struct PlayableGraph
    {
    }

    public struct Playable
    {
        internal object behaviour;
    }

    public class PlayableBehaviour
    {
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        T behaviour;

        /// <summary>
        /// The playable's behaviour is a copy of the template's serialized fields.
        /// </summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template)
        {
            T behaviour = new T();
            if (template != null)
            {
                Serializer.Copy(template, behaviour);
            }
            return new ScriptPlayable<T> { behaviour = behaviour };
        }

        public T GetBehaviour()
        {
            return behaviour;
        }

        public static implicit operator Playable(ScriptPlayable<T> playable) => new Playable { behaviour = playable.behaviour };
        public static explicit operator ScriptPlayable<T>(Playable playable) => new ScriptPlayable<T> { behaviour = (T)playable.behaviour };
    }
}

namespace UnityEngine.Timeline
{
    [Flags]
    public enum ClipCaps
    {
        /// <summary>
        /// Only None is defined, whereas Unity's ClipCaps also has Looping, Extrapolation, ClipIn,
        /// SpeedMultiplier, Blending and All.
        /// </summary>
        None = 0,
    }

    public interface ITimelineClipAsset
    {
        ClipCaps clipCaps { get; }
    }
}
