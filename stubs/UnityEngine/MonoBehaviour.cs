// Stands in for UnityEngine.MonoBehaviour: script messages found by name (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable, OnDestroy), coroutines and InvokeRepeating.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = Messages.Find(GetType(), methodName, true);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such coroutine on " + GetType().Name);
                return null;
            }
            var args = method.GetParameters().Length == 0 ? null : new[] { value };
            return Coroutines.Start(this, (IEnumerator)method.Invoke(this, args), methodName);
        }

        public void StopCoroutine(string methodName) => Coroutines.Stop(this, methodName);

        /// <summary>
        /// This stub ends the coroutine whichever behaviour it is called on. Unity stops a
        /// coroutine only when StopCoroutine is called on the MonoBehaviour that started it.
        /// </summary>
        public void StopCoroutine(Coroutine routine) => routine.done = true;

        public void StopAllCoroutines() => Coroutines.Stop(this, null);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Coroutines.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke(string methodName) => Coroutines.CancelInvoke(this, methodName);
    }
}
