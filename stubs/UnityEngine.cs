// A plain stand-in for the Unity engine, which these machines lack: own code written from what the
// scripts in src/, the example and the tests call. Engine.Frame plays one frame of the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661

namespace UnityEngine
{
    public static class Engine
    {
        //Variables
        public static List<GameObject> objects = new List<GameObject>();
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static int activeScene;
        public static int sceneToLoad = -1;
        private static List<(Component owner, float time, Action run)> timers = new List<(Component, float, Action)>();
        public static List<(GameObject obj, float time)> doomed = new List<(GameObject, float)>();

        //Methods
        public static void Frame(float deltaTime){
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (GameObject o in objects.ToArray()){
                foreach (Component c in o.components.ToArray()){
                    if(!o.activeInHierarchy){
                        break;
                    }
                    if(!c.started){
                        c.started = true;
                        Call(c, "Start");
                    }
                    Call(c, "Update");
                }
            }
            var due = timers.Where(t => t.time <= Time.time).OrderBy(t => t.time).ToList();
            timers.RemoveAll(due.Contains);
            foreach (var t in due.Where(t => !t.owner.gameObject.destroyed)){
                t.run();
            }
            var gone = doomed.Where(d => d.time <= Time.time).ToList();
            doomed.RemoveAll(gone.Contains);
            gone.ForEach(d => Remove(d.obj));
            if(sceneToLoad >= 0){
                objects.ToList().ForEach(Remove);
                timers.Clear();
                doomed.Clear();
                activeScene = sceneToLoad;
                sceneToLoad = -1;
                scenes[activeScene]();
            }
        }

        public static IEnumerable<GameObject> Live(){
            return objects.Where(o => o.activeInHierarchy);
        }

        public static object Call(Component c, string method, params object[] args){
            MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m == null ? null : Catch(() => m.Invoke(c, args));
        }

        // An exception from a script is printed, and the frame goes on.
        private static object Catch(Func<object> run){
            try {
                return run();
            } catch (Exception e) {
                e = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
                return null;
            }
        }

        public static void Later(Component owner, float delay, Action run){
            timers.Add((owner, Time.time + delay, run));
        }

        /// <summary>
        /// Anything but WaitForSeconds, such as null, is rescheduled with no delay, so a coroutine
        /// stepped during Update resumes in that same frame's timer pass, while Unity resumes it in
        /// the next frame.
        /// </summary>
        public static void Step(Component owner, IEnumerator routine){
            if(Catch(() => routine.MoveNext()) is true){
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                Later(owner, wait == null ? 0 : wait.seconds, () => Step(owner, routine));
            }
        }

        private static void Remove(GameObject obj){
            if(obj.destroyed){
                return;
            }
            obj.destroyed = true;
            objects.Remove(obj);
            obj.transform.children.ToList().ForEach(c => Remove(c.gameObject));
            if((object)obj.transform.parent != null){
                obj.transform.parent.children.Remove(obj.transform);
            }
        }
    }

    public class Object
    {
        //Methods
        private static bool Alive(Object o){
            return (object)o != null && !(o is GameObject g && g.destroyed) && !(o is Component c && c.gameObject.destroyed);
        }

        public static bool operator ==(Object a, Object b){
            return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        }

        public static bool operator !=(Object a, Object b){
            return !(a == b);
        }

        public static void Destroy(GameObject obj, float delay = 0){
            Engine.doomed.Add((obj, Time.time + delay));
        }

        /// <summary>
        /// Unlike Unity, which clones the whole hierarchy, this copies only the original's own
        /// components, not its children, and by MemberwiseClone, so list and array fields are
        /// shared with the original.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation){
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.tag = original.tag;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in original.components.Where(c => !(c is Transform))){
                copy.Attach(c.Copy());
            }
            return copy;
        }

        public static T[] FindObjectsOfType<T>(){
            return Engine.Live().SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        //Variables
        public string name;
        public string tag = "Untagged";
        public bool activeSelf = true;
        public bool destroyed;
        public Transform transform;
        public List<Component> components = new List<Component>();

        //Methods
        public GameObject(string name){
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy { get { return activeSelf && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Only sets the flag here; Unity also calls OnEnable or OnDisable on the object's scripts
        /// when this changes its state.
        /// </summary>
        public void SetActive(bool value){
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new(){
            return (T)Attach(new T());
        }

        public Component Attach(Component c){
            c.gameObject = this;
            components.Add(c);
            Engine.Call(c, "Awake");
            return c;
        }

        public T GetComponent<T>(){
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name){
            return Engine.Live().FirstOrDefault(o => o.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag){
            return Engine.Live().Where(o => o.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        //Variables
        public GameObject gameObject;
        public bool started;

        //Methods
        public Transform transform { get { return gameObject.transform; } }
        public string name { get { return gameObject.name; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>(){
            return gameObject.GetComponent<T>();
        }

        public Component Copy(){
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
        //Methods
        public void Invoke(string methodName, float time){
            Engine.Later(this, time, () => Engine.Call(this, methodName));
        }

        public void StartCoroutine(string methodName, object value){
            Engine.Step(this, (IEnumerator)Engine.Call(this, methodName, value));
        }
    }

    public class Transform : Component
    {
        //Variables
        public Vector3 position;
        public Quaternion rotation;
        public List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        //Methods
        public Transform parent {
            get { return parentTransform; }
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index){
            return children[index];
        }

        /// <summary>
        /// With no parent this throws NullReferenceException, while Unity reorders the object among
        /// the scene's root objects.
        /// </summary>
        public void SetAsLastSibling(){
            parentTransform.children.Remove(this);
            parentTransform.children.Add(this);
        }

        public void Translate(float x, float y, float z){
            position = new Vector3(position.x + x, position.y + y, position.z + z);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z){
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d){ return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y){
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v){ return new Vector3(v.x, v.y, 0); }
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity { get { return new Quaternion(); } }
        public static Quaternion Euler(float x, float y, float z){ return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static int Range(int min, int max){
            return random.Next(min, max);
        }

        public static float Range(float min, float max){
            return (float)(min + (max - min) * (random.Next(int.MaxValue) / (double)(int.MaxValue - 1)));
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f){ return (int)Math.Round(f); }
    }

    public static class Debug
    {
        private static string last;

        // Like the editor's collapsed console, a message logged again right after itself is not repeated.
        public static void Log(object message){
            if(message.ToString() != last){
                Console.WriteLine(last = message.ToString());
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public static class Input
    {
        public static bool anyKey;
        public static bool anyKeyDown;
        public static string inputString = "";
        public static bool[] mouseButtons = new bool[3];

        public static bool GetMouseButton(int button){ return mouseButtons[button]; }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds){ this.seconds = seconds; }
    }

    public class Animator : Component
    {
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value){ bools[name] = value; }
        public bool GetBool(string name){ return bools.GetValueOrDefault(name); }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate;
    }

    public class Collider : Component
    {
    }

    public class Sprite : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        /// <summary>
        /// A plain Action called directly here; Unity's onClick is a UnityEvent run through Invoke.
        /// </summary>
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex){ Engine.sceneToLoad = sceneBuildIndex; }
        public static Scene GetActiveScene(){ return new Scene { buildIndex = Engine.activeScene }; }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
        //Variables
        public float speed = 3.5f;
        public Vector3 destination;
        private bool walking;
        private List<Collider> reached = new List<Collider>();

        //Methods
        public void SetDestination(Vector3 target){
            destination = target;
            walking = true;
        }

        // Walks straight on, and calls OnTriggerEnter each time the agent comes within reach of a collider.
        private void Update(){
            if(!walking){
                return;
            }
            Vector3 way = destination - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = way.magnitude <= step ? destination : transform.position + way * (step / way.magnitude);
            foreach (Collider col in FindObjectsOfType<Collider>()){
                bool near = (col.transform.position - transform.position).magnitude <= 0.5f;
                if(near && !reached.Contains(col)){
                    reached.Add(col);
                    gameObject.components.ToList().ForEach(c => Engine.Call(c, "OnTriggerEnter", col));
                } else if(!near){
                    reached.Remove(col);
                }
            }
        }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        public static int maxNumberOfSamplesPerFrame;
    }
}
