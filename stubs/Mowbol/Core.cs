/*
 * Small working replacement of the maker's core framework (own code, written from its callers):
 * the director's base, the audio manager and the native calls. The audio manager stands in for
 * the speaker: each sound it starts is written to the log, and the loops are kept as playing
 * until they are stopped.
 */
using System.Collections.Generic;
using Mowbol.Unity.UI;
using UnityEngine;

namespace Mowbol.Unity.Core.Director
{
    public class DirectorBase : MonoBehaviour
    {
        public static UINavigation Navigation;
    }
}

namespace Mowbol.Unity.Core.Audio
{
    public static class AudioManager
    {
        #region Constants

        private const string SOUND_PLAYED = "Sound: {0}";
        private const string LOOP_PLAYED = "Sound: {0} (loop)";

        #endregion

        #region Fields

        public static readonly List<string> Loops = new List<string>();

        #endregion

        #region Methods(Public)

        public static void Play(string name, bool allowOverlap, bool loop, float volume)
        {
            Play(name, allowOverlap, loop, volume, Vector3.zero);
        }

        public static void Play(string name, bool allowOverlap, bool loop, float volume, Vector3 position)
        {
            Play(name, allowOverlap, loop, volume, position, 1f);
        }

        public static void Play(string name, bool allowOverlap, bool loop, float volume, Vector3 position, float minDistance)
        {
            if (loop && !allowOverlap && Loops.Contains(name))
            {
                return;
            }

            if (loop)
            {
                Loops.Add(name);
            }

            Debug.Log(string.Format(loop ? LOOP_PLAYED : SOUND_PLAYED, name));
        }

        public static void StopAll(string exceptName)
        {
            Loops.RemoveAll(name => name != exceptName);
        }

        #endregion
    }
}

namespace Mowbol.Unity.Core.NativeAPI
{
    public class Native
    {
        public void OpenURL(string url)
        {
            Application.OpenURL(url);
        }
    }
}
