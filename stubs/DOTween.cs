// Stand-in for the DOTween tweening library: each tween sets its end value at once, with no interpolation.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
	public enum LoopType { Restart, Yoyo }
	public enum Ease { Linear, OutElastic }

	public class Tween {
		internal Action restoreStart;

		// Yoyo loops of an even count end where the tween started.
		public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart) {
			// With loops of -1, DOTween's endless loop, the count is odd here and the target stays
			// at the end value.
			if (loopType == LoopType.Yoyo && loops % 2 == 0 && restoreStart != null) {
				restoreStart();
			}
			return this;
		}

		/// <summary>
		/// The ease is ignored here, whereas DOTween shapes the tween's progress with it.
		/// </summary>
		public Tween SetEase(Ease ease) {
			return this;
		}
	}

	// Its tweens have already run; appending only chains.
	public class Sequence : Tween {
		public Sequence Append(Tween tween) {
			return this;
		}

		public Sequence AppendInterval(float interval) {
			return this;
		}
	}

	public static class DOTween {
		public static Sequence Sequence() {
			return new Sequence();
		}
	}

	public static class ShortcutExtensions {
		static Tween to<T>(Func<T> getter, Action<T> setter, T endValue) {
			T start = getter();
			setter(endValue);
			return new Tween { restoreStart = () => setter(start) };
		}

		public static Tween DOScale(this Transform target, Vector3 endValue, float duration) {
			return to(() => target.localScale, value => target.localScale = value, endValue);
		}

		public static Tween DOScaleX(this Transform target, float endValue, float duration) {
			return target.DOScale(new Vector3(endValue, target.localScale.y, target.localScale.z), duration);
		}

		public static Tween DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) {
			return to(() => target.position, value => target.position = value, endValue);
		}

		public static Tween DOMoveY(this Transform target, float endValue, float duration) {
			return target.DOMove(new Vector3(target.position.x, endValue, target.position.z), duration);
		}

		public static Tween DOLocalMoveY(this Transform target, float endValue, float duration) {
			Vector3 end = target.localPosition;
			end.y = endValue;
			return to(() => target.localPosition, value => target.localPosition = value, end);
		}

		public static Tween DOColor(this Graphic target, Color endValue, float duration) {
			return to(() => target.color, value => target.color = value, endValue);
		}

		public static Tween DOFade(this Graphic target, float endValue, float duration) {
			Color end = target.color;
			end.a = endValue;
			return target.DOColor(end, duration);
		}
	}
}
