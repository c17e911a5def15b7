// A plain stand-in for the Unity engine, not the engine itself: animator states, navigation,
// sound, particles, materials and the UI. No device plays or draws anything.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // One state a behaviour, named after its class; "ToX" triggers state X, the first is the entry.
    public class Animator : Component
    {
        List<StateMachineBehaviour> states = new List<StateMachineBehaviour>();
        List<float> lengths = new List<float>();
        int current = -1;
        float time;
        string trigger;

        public StateMachineBehaviour state => current < 0 ? null : states[current];

        public void AddState(StateMachineBehaviour behaviour, float length)
        {
            states.Add(behaviour);
            lengths.Add(length);
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour => states.OfType<T>().ToArray();
        public void SetTrigger(string name) => trigger = name;
        public void ResetTrigger(string name)
        {
            if (trigger == name)
                trigger = null;
        }

        internal void Tick()
        {
            int next = current < 0 ? 0 : states.FindIndex(s => "To" + s.GetType().Name == trigger);
            // Any trigger is dropped after one tick here, whether or not it matched a state,
            // whereas in Unity a trigger stays set until a transition uses it or ResetTrigger
            // clears it.
            trigger = null;
            if (next >= 0 && next != current)
            {
                if (current >= 0)
                    states[current].OnStateExit(this, new AnimatorStateInfo { normalizedTime = time }, 0);
                current = next;
                time = 0;
                states[current].OnStateEnter(this, new AnimatorStateInfo(), 0);
            }
            time += Time.deltaTime / lengths[current];
            states[current].OnStateUpdate(this, new AnimatorStateInfo { normalizedTime = time }, 0);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;
        // What PlayOneShot played, in order.
        public List<AudioClip> played = new List<AudioClip>();

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;

        public void SetTextureOffset(string name, Vector2 value)
        {
            // Only _MainTex is stored and any other property name is ignored, while Unity keeps an
            // offset for each texture property.
            if (name == "_MainTex")
                mainTextureOffset = value;
        }
    }

    // Each renderer has materials of its own; material is the first.
    public class Renderer : Component
    {
        public Material[] materials = { new Material() };
        public Material material => materials[0];
    }

    public class Sprite : Object
    {
    }
}

namespace UnityEngine.AI
{
    // Walks straight toward the destination at speed units a second while not stopped.
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        public bool isStopped;
        Vector3 destination;
        bool hasPath;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            // Any target is accepted and true is returned, with no navmesh check or path search,
            // unlike Unity, which returns false when no destination can be set.
            return true;
        }

        internal void Tick()
        {
            if (isStopped || !hasPath)
                return;
            Vector3 d = destination - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = d.magnitude <= step ? destination : transform.position + d * (step / d.magnitude);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public Image image => GetComponent<Image>();

        public class ButtonClickedEvent
        {
            Action calls;
            public void AddListener(Action call) => calls += call;
            public void Invoke() => calls?.Invoke();
        }
    }
}
