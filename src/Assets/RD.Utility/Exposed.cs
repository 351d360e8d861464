/*
 * Each subclass keeps its most recently awakened instance in a static main.
 */
using UnityEngine;

namespace RD.Utility
{
    public abstract class Exposed<T> : MonoBehaviour where T : Exposed<T>
    {
        public static T main { get; private set; }

        private void Awake()
        {
            main = (T)this;
        }
    }
}
