// Stand-in for DOTween (DG.Tweening): a punch-scale tween that ends at the scale it began with.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tween { }
    public class Tweener : Tween { }

    public static class ShortcutExtensions
    {
        internal static Dictionary<Transform, (Vector3 start, Tweener tw)> tw = new Dictionary<Transform, (Vector3, Tweener)>();

        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            var start = tw.TryGetValue(t, out var old) ? old.start : t.localScale;
            var w = new Tweener();
            tw[t] = (start, w);
            // Sets the punched scale at once and ignores vibrato and elasticity; DOTween animates
            // the punch over the duration.
            t.localScale = start + punch;
            EngineHost.Later(duration, () => { if (tw.TryGetValue(t, out var c) && c.tw == w) t.DOComplete(); });
            return w;
        }

        public static int DOComplete(this Component t, bool withCallbacks = false)
        {
            if (!tw.Remove(t.transform, out var c)) return 0;
            if (t) t.transform.localScale = c.start;
            return 1;
        }
    }
}
