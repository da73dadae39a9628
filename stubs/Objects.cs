// Stand-in for the Unity engine's objects and components, written from the game's calls (not
// Unity's code). Renderers, sounds and animations draw and play nothing: what a player would see
// or hear of them is printed by Engine.Print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object {
        internal virtual bool gone => false;

        public static implicit operator bool(Object o) => o != null && !o.gone;

        public static void Destroy(Object obj, float t = 0) {
            if (obj is GameObject go) Engine.Destroy(go, t);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            var clone = (original as GameObject).Copy(null);
            clone.transform.SetPositionAndRotation(position, rotation);
            Engine.Wake(clone);
            return clone as T;
        }

        public static void DontDestroyOnLoad(Object target) {
            ((target as Component)?.gameObject ?? (GameObject)target).keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true, keep, dying, dead;

        public GameObject(string name = "GameObject") {
            this.name = name;
            components.Add(transform = new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => Active(false);

        /// <summary>Active in the hierarchy; an object destroyed this frame counts only evenDying.</summary>
        internal bool Active(bool evenDying) => activeSelf && !dead && (evenDying || !dying) && (transform.parent == null || transform.parent.gameObject.Active(evenDying));
        internal override bool gone => dead;

        public void SetActive(bool value) {
            activeSelf = value;
            if (value) Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            var c = new T { gameObject = this };
            if (c is Transform t) {
                // A RectTransform takes the Transform's place.
                components.Remove(transform);
                t.parent = transform.parent;
                transform.parent = null;
                transform = t;
            }
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

        internal GameObject Copy(Transform parent) {
            var go = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
            go.components.Clear();
            foreach (var c in components) go.components.Add(c.Clone(go));
            go.transform = go.GetComponent<Transform>();
            go.transform.parent = parent;
            foreach (var child in transform.children) child.gameObject.Copy(go.transform);
            return go;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal override bool gone => gameObject.gone;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Clone(GameObject owner) {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            c.awoken = c.started = false;
            return c;
        }
    }

    public class Behaviour : Component {
        bool on = true;

        public bool enabled {
            get => on;
            set {
                if (on == value) return;
                on = value;
                OnEnabledChanged();
            }
        }

        protected virtual void OnEnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName) => Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName));
    }

    public class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public class Transform : Component {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent {
            get => parentTransform;
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Transform GetChild(int index) => children[index];

        public void RotateAround(Vector3 point, Vector3 axis, float angle) {
            var turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) {
            this.position = position;
            this.rotation = rotation;
        }

        internal override Component Clone(GameObject owner) {
            var t = (Transform)base.Clone(owner);
            t.parentTransform = null;
            t.children = new List<Transform>();
            return t;
        }
    }

    public class RectTransform : Transform { }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : Object {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour {
        /// <summary>For each trigger, the behaviours of the state it leads to.</summary>
        public Dictionary<string, StateMachineBehaviour[]> states = new Dictionary<string, StateMachineBehaviour[]>();

        public void SetTrigger(string name) {
            Engine.Print($"{gameObject.name}: animation \"{name}\"");
            if (states.TryGetValue(name, out var state)) {
                foreach (var behaviour in state) behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
            }
        }
    }

    public class AudioSource : Behaviour {
        public bool playOnAwake;

        public void Play() {
            if (Engine.Runs(this)) Engine.Print($"{gameObject.name}: sound plays");
        }

        void Start() {
            if (playOnAwake) Play();
        }

        protected override void OnEnabledChanged() {
            if (!gameObject.activeInHierarchy) return;
            Engine.Print($"{gameObject.name}: source {(enabled ? "on" : "off")}");
            if (enabled && playOnAwake && started) Play();
        }
    }

    public class SpriteRenderer : Component {
        public Color color;
    }

    public class Camera : Behaviour {
        public Color backgroundColor;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);
    }

    public class Material : Object {
        public Vector2 mainTextureOffset;

        public void SetTextureOffset(string name, Vector2 value) {
            if (name == "_MainTex") mainTextureOffset = value;
        }
    }

    public class ParticleSystem : Component {
        Color color;

        public MainModule main => new MainModule { system = this };

        public struct MainModule {
            internal ParticleSystem system;

            public Color startColor {
                get => system.color;
                set => system.color = value;
            }
        }

        void Start() {
            Engine.Print($"{gameObject.name}: particles of shade {color.r:F2} and alpha {color.a:F2}");
        }
    }

    public class GUITexture : Behaviour {
        /// <summary>The button's rectangle in screen pixels.</summary>
        public Rect pixelInset;

        public bool HitTest(Vector2 screenPosition, Camera camera) => pixelInset.Contains(screenPosition);
    }
}
