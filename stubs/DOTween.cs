// Stand-in for DOTween (DG.Tweening), which no registry serves here: DOFade and OnComplete, run by a
// hidden object's Update on scaled time, so a paused game freezes them.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal CanvasGroup target;
        internal float from, to, duration, elapsed;
        internal TweenCallback onComplete;

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// Moves the group's alpha to endValue over duration seconds.
        /// </summary>
        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            Tween tween = new Tween { target = target, from = target.alpha, to = endValue, duration = duration };
            TweenRunner.Add(tween);
            return tween;
        }
    }

    /// <summary>
    /// Advances every tween each frame; a tween whose target was destroyed is dropped.
    /// </summary>
    class TweenRunner : MonoBehaviour
    {
        static TweenRunner _instance;
        readonly List<Tween> _tweens = new();

        internal static void Add(Tween tween)
        {
            if (_instance == null) {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<TweenRunner>();
            }
            _instance._tweens.Add(tween);
        }

        void Update()
        {
            foreach (Tween tween in _tweens.ToArray()) {
                if (tween.target == null) {
                    _tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                float t = tween.duration > 0f ? System.Math.Min(1f, tween.elapsed / tween.duration) : 1f;
                tween.target.alpha = tween.from + (tween.to - tween.from) * t;
                if (t >= 1f) {
                    _tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }
}
