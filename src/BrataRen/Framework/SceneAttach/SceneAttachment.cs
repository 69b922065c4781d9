using System.Collections;
using UnityEngine;

namespace BrataRen.Framework.SceneAttach
{
    /// <summary>
    /// Runs coroutines for code that is not a MonoBehaviour, on a hidden host object made on first
    /// use (and made again if the scene has destroyed it).
    /// </summary>
    public static class SceneAttachment
    {
        class Host : MonoBehaviour { }

        static Host host;

        static Host GetHost()
        {
            if (host == null)
            {
                var go = new GameObject("SceneAttachment");
                go.hideFlags = HideFlags.HideAndDontSave;
                host = go.AddComponent<Host>();
            }
            return host;
        }

        public static Coroutine AttachCoroutine(IEnumerator routine)
        {
            return GetHost().StartCoroutine(routine);
        }

        public static void KillCoroutine(Coroutine coroutine)
        {
            if (host != null && coroutine != null)
                host.StopCoroutine(coroutine);
        }
    }
}
