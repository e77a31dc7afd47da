/*
 * Runs a coroutine on its own new GameObject, so it runs separately from the caller's object, and
 * can remove that object when the coroutine ends or throws. The static StartCoroutine creates the
 * object and component. HelperRoutine then advances the wrapped enumerator itself, one step per
 * frame.
 */
using UnityEngine;
using System.Collections;

namespace EduUtils.Common
{
    public class StandaloneCoroutineHelper : MonoBehaviour
    {
        public enum DestroyMode
        {
            NONE,
            DELAYED,
            IMMIDIATE
        }

        public static Coroutine StartCoroutine(IEnumerator coroutine, string name, DestroyMode destroyMode = DestroyMode.DELAYED, bool persistTroughSceneLoad = false)
        {
            GameObject go = new GameObject(name);
            if (persistTroughSceneLoad)
            {
                DontDestroyOnLoad(go);
            }
            return go.AddComponent<StandaloneCoroutineHelper>().InternalStart(coroutine, destroyMode);
        }

        private Coroutine InternalStart(IEnumerator coroutine, DestroyMode destroyMode)
        {
            return base.StartCoroutine(HelperRoutine(coroutine, destroyMode));
        }

        private IEnumerator HelperRoutine(IEnumerator coroutine, DestroyMode destroyMode)
        {
            bool canMoveNext;
            do
            {
                try
                {
                    // Advancing the enumerator by hand lets an exception be caught so the object
                    // is removed before rethrowing; values the wrapped coroutine yields are
                    // discarded, so each of its steps takes exactly one frame.
                    canMoveNext = coroutine.MoveNext();
                }
                catch
                {
                    DoDestroy(destroyMode);
                    throw;
                }

                // Also yields after the final MoveNext, so removal happens one frame after the
                // wrapped coroutine finishes.
                yield return null;
            }

            while (canMoveNext);
            DoDestroy(destroyMode);
        }

        /// <summary>
        /// NONE leaves the object in place, DELAYED removes it through Destroy, and IMMIDIATE
        /// removes it at once through DestroyImmediate.
        /// </summary>
        private void DoDestroy(DestroyMode destroyMode)
        {
            switch (destroyMode)
            {
                case DestroyMode.DELAYED:
                    Destroy(this.gameObject);
                    break;

                case DestroyMode.IMMIDIATE:
                    DestroyImmediate(this.gameObject);
                    break;
            }
        }
    }
}
