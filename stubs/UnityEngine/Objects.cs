// Stand-in for the Unity engine, not the engine: the scene objects, components and values that
// the game's scripts use, written from their calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Puts a copy of the original, with copies of its components and their field values, into
        /// the loaded scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Copies keep the original's name here, where Unity appends "(Clone)"; components are
            // shallow field copies.
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.position = position;
            foreach (var component in original.components)
            {
                copy.Attach(component.Copy());
            }
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            // Removal happens at once here, while Unity destroys the object after the current
            // frame's updates.
            SceneManager.objects.Remove(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// A new object joins the loaded scene; a prefab is an asset, which only Instantiate copies
        /// into a scene.
        /// </summary>
        public GameObject(string name = "GameObject", bool prefab = false)
        {
            this.name = name;
            // The Transform is not added to the component list, so GetComponent<Transform>() gives
            // null here, unlike Unity.
            transform = new Transform { gameObject = this };
            if (!prefab)
            {
                SceneManager.objects.Add(this);
            }
        }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T)Attach(new T());
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty result here, while Unity throws.
            return SceneManager.objects.Where(g => g.activeSelf && g.tag == tag).ToArray();
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindGameObjectsWithTag(tag).FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool started;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }

        internal Component Copy()
        {
            var copy = (Component)MemberwiseClone();
            copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;

        public void Translate(float x, float y, float z)
        {
            position = new Vector3(position.x + x, position.y + y, position.z + z);
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class Camera : Behaviour { }

    public class Collider : Component { }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer
    {
        public Material material
        {
            get => sharedMaterial;
            set => sharedMaterial = value;
        }
    }

    public class Material : Object
    {
        public Color color;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>The speaker's stand-in: a line naming the clip, unless all sound is paused.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!AudioListener.pause)
            {
                Engine.Out.WriteLine("[sound] " + clip.name);
            }
        }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public readonly record struct Color(float r, float g, float b, float a = 1);
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}
