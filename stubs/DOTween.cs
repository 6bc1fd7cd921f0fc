// Stand-in for DOTween (DG.Tweening), which no registry serves: only the member that src/ calls. The
// tween jumps to its end value at once.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DORotate(this Transform target, Vector3 endValue, float duration)
        {
            target.localEulerAngles = endValue;
        }
    }
}
