// A stand-in for the Unity engine's Object, with only the members the library calls.

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        ///     Returns a copy of the original
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T) original.Copy();
        }

        /// <summary>
        ///     The engine frees the object's native data here; this stand-in holds none, so the
        ///     garbage collector does all the work.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
        }

        protected virtual Object Copy()
        {
            return (Object) MemberwiseClone();
        }
    }
}
