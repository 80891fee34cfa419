using System.Collections;
using UnityEngine;

namespace JellyTools.Utils
{
    public static class WWWExtensions
    {
        /// <summary>
        /// Waits a frame at a time until the request is done or timeout seconds have passed.
        /// </summary>
        public static IEnumerator WaitForWww(this WWW www, float timeout)
        {
            float start = Time.realtimeSinceStartup;
            while (!www.isDone && Time.realtimeSinceStartup - start < timeout)
            {
                yield return null;
            }
        }
    }
}
