// Stand-in for Unity's object model: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        static int s_NextId;
        internal int m_Id = --s_NextId;
        internal bool m_Destroyed;
        string m_Name = "";

        public string name { get { return GetName(); } set { SetName(value); } }
        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string n) => m_Name = n ?? "";
        public override int GetHashCode() => m_Id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !IsAlive(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // a component goes with its object (also one that a net thread adds while the object is destroyed)
        internal static bool IsAlive(Object o) => (object)o != null && !o.m_Destroyed && !(o is Component c && c.m_GameObject is GameObject g && g.m_Destroyed);
        public static bool operator ==(Object a, Object b)
        {
            bool la = IsAlive(a), lb = IsAlive(b);
            if (!la || !lb) return !la && !lb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => IsAlive(o);

        public static Object Instantiate(Object original) => Runtime.Clone(original, null, false, null);
        public static Object Instantiate(Object original, Transform parent) => Runtime.Clone(original, parent, false, null);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Runtime.Clone(original, parent, instantiateInWorldSpace, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Runtime.Clone(original, null, true, (position, rotation));
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Runtime.Clone(original, parent, true, (position, rotation));
        public static T Instantiate<T>(T original) where T : Object => (T)Runtime.Clone(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Runtime.Clone(original, parent, false, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Runtime.Clone(original, parent, worldPositionStays, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Runtime.Clone(original, null, true, (position, rotation));
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Runtime.Clone(original, parent, true, (position, rotation));

        public static void Destroy(Object obj) => Runtime.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Runtime.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Runtime.DestroyNow(obj);
        /// <summary>
        /// allowDestroyingAssets is ignored in this stub, so an asset still only logs an error and
        /// stays; Unity destroys the asset for good when the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Runtime.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
        }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Runtime.FindObjects(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Runtime.FindObjects(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => Runtime.FindObjects(type).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_Asset;        // prefab asset or object under construction by the loader: not live
        internal bool m_DontDestroy;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Runtime.Register(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is stored as the layer here. Unity logs an error and keeps the old layer when
        /// the value is outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag in this stub, and null turns into "Untagged". Unity
        /// throws for a tag that is not defined in the tag manager.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy);
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public void SetActive(bool value) => Runtime.SetActive(this, value);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Runtime.AddComponent(this, type, true);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive) => Runtime.InChildren(this, type, includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Runtime.InChildren(this, typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Runtime.InChildren(this, type, includeInactive).ToArray();
        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type) => Runtime.InParents(this, type, false).FirstOrDefault();

        public void SendMessage(string methodName) => Runtime.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => Runtime.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => Runtime.SendMessage(this, methodName, null, false, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Runtime.SendMessage(this, methodName, value, true, options);
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (GameObject g in Runtime.Tree(this).ToList())
                any |= Runtime.SendMessage(g, methodName, parameter, parameter != null, SendMessageOptions.DontRequireReceiver);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) => Runtime.Find(name);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        /// <summary>
        /// A tag that is not defined finds nothing and gives null in this stub, unlike Unity, which
        /// throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Runtime.LiveObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;

        internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();
        internal override void SetName(string n) { if (m_GameObject != null) m_GameObject.name = n; else base.SetName(n); }
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type) => m_GameObject.GetComponentInChildren(type);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => m_GameObject.GetComponentsInChildren(type, includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
        public Component GetComponentInParent(Type type) => m_GameObject.GetComponentInParent(type);

        public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName) => m_GameObject.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => m_GameObject.BroadcastMessage(methodName, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_GameObject.BroadcastMessage(methodName, parameter, options);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        public bool hasChanged { get; set; }
        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; hasChanged = true; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; hasChanged = true; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Translate(Vector3 translation) => position += rotation * translation;

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            for (Transform t = p; t != null; t = t.m_Parent) if (t == this) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool wasActive = m_GameObject.activeInHierarchy;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) { p.m_Children.Add(this); m_GameObject.m_DontDestroy = false; }
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Runtime.ActiveChanged(m_GameObject, wasActive);
        }
        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];
        public int GetSiblingIndex() => m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) return;
            var list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.m_Children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string n) => Find(n);
        public IEnumerator GetEnumerator() => m_Children.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_EnableCalled;
        public bool enabled { get { return m_Enabled; } set { Runtime.SetEnabled(this, value); } }
        public bool isActiveAndEnabled => m_Enabled && m_Awoken && m_GameObject != null && !m_GameObject.m_Asset && m_GameObject.activeInHierarchy;
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            Serializer.ApplyDefaults(o, false);
            Runtime.Call(o, "Awake", null, false);
            Runtime.Call(o, "OnEnable", null, false);
            return o;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Started;
        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Runtime.FindMethod(GetType(), methodName, value != null ? 1 : 0, value?.GetType());
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return Runtime.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) => Runtime.StopCoroutines(this, c => c.m_Routine == routine);
        public void StopCoroutine(Coroutine routine) => Runtime.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(string methodName) => Runtime.StopCoroutines(this, c => c.m_MethodName == methodName);
        public void StopAllCoroutines() => Runtime.StopCoroutines(this, c => true);

        public void Invoke(string methodName, float time) => Runtime.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Runtime.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Runtime.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Runtime.CancelInvoke(this, methodName);
        public bool IsInvoking() => Runtime.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => Runtime.IsInvoking(this, methodName);
    }
}
