/*
 * Lets only one instance per closed type argument T run its setup. The first to wake sets a static
 * flag, which C# keeps separately for each T, and calls SafeStart. Later instances log an error
 * and disable themselves. Destroying the instance that set the flag clears it, so a new one can
 * take over.
 */
using UnityEngine;

/**
 * To use this, override SafeStart
 */

namespace EduUtils.Common
{
    public abstract class DuplicateSafeComponent<T> : MonoBehaviour {
        private static bool masterInstanceFound = false;
        private bool thisIsMaster;
    
        public void Awake() {
            if (DuplicateSafeComponent<T>.masterInstanceFound) {
                Debug.LogError("A " + GetType().Name + " has more then 1 instance active.");
                this.enabled = false;
                return;
            }

            thisIsMaster = true;
            DuplicateSafeComponent<T>.masterInstanceFound = true;
            SafeStart();
        }

        public void OnDestroy() {
            if (thisIsMaster) {
                Debug.Log("Clearing masterInstanceFound for: " + GetType().Name);
                DuplicateSafeComponent<T>.masterInstanceFound = false;
            }
        }

        protected abstract void SafeStart();
    }
}
