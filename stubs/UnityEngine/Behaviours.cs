// Stand-in for the Unity engine: Behaviour (enabled) and MonoBehaviour (the scripts' base, with
// coroutines). The lifecycle messages are sent by Engine.
using System.Collections;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && !m_Destroyed) Engine.RefreshBehaviour(mb);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;   // Awake has run
        internal bool m_Live;     // on an active scene object
        internal bool m_Running;  // live and enabled: OnEnable has run
        internal bool m_Started;  // Start has run

        /// <summary>Runs the routine to its first yield at once; null (with an error logged) on an
        /// inactive or destroyed object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);

        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, routine);

        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(routine);

        public void StopAllCoroutines() => Coroutines.StopAll(this);
    }
}
