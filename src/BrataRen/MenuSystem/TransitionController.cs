/*
 * Plays a UI element's enter and exit animations from its In and Out settings, using LeanTween on
 * the CanvasGroup alpha, the scale and the anchored position. Each effect flag adds its own tween
 * with the same duration, and the last one created carries the completion callback. Input is
 * blocked when Disappear starts and restored when Appear completes. Awake must run first: it
 * caches components, takes the anchored position as the resting spot and precomputes off-canvas
 * points for slides.
 */
using UnityEngine;

namespace BrataRen.MenuSystem
{
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(CanvasGroup))]
	public class TransitionController : MonoBehaviour
	{
		[SerializeField]
		Transition In;
		[SerializeField]
		Transition Out;

		Canvas canvas;
		CanvasGroup canvasGroup;
		RectTransform canvasRectTransform;
		RectTransform parentRectTransform;
		RectTransform rectTransform;
	
		/// <summary>
		/// Anchored position at Awake; slides go to or from it.
		/// </summary>
		Vector2 currentPosition;

		Bounds totalBounds;

		float cameraLeftEdge;
		float cameraRightEdge;
		float cameraTopEdge;
		float cameraBottomEdge;

		Vector3 canvasWorldTopLeft;
		Vector3 canvasWorldTopCenter;
		Vector3 canvasWorldTopRight;
		Vector3 canvasWorldMiddleLeft;
		Vector3 canvasWorldMiddleCenter;
		Vector3 canvasWorldMiddleRight;
		Vector3 canvasWorldBottomLeft;
		Vector3 canvasWorldBottomCenter;
		Vector3 canvasWorldBottomRight;

		/// <summary>
		/// Tweens use unscaled time, so they still play while Time.timeScale is 0.
		/// </summary>
		private bool ignoreTimeScale = true;

		void Awake()
		{
			canvas = GetComponentInParent<Canvas>();
			canvasGroup = GetComponent<CanvasGroup>();
			canvasRectTransform = canvas.GetComponent<RectTransform>();
			parentRectTransform = transform.parent.GetComponent<RectTransform>();
			rectTransform = GetComponent<RectTransform>();

			currentPosition = rectTransform.anchoredPosition;

			InitBoundaries();
		}

		public void Appear(System.Action OnTransitionComplete = null)
		{
			LTDescr tween = null;
			tween = Fade(tween, In.easing, In.transition, 0, 1, In.duration);
			tween = Scale(tween, In.easing, In.transition, Vector3.zero, Vector3.one, In.duration);
			tween = Slide(tween, In.easing, In.transition, GetPosition(In), currentPosition, In.duration);
			// Appended rather than replaced, so raycasts come back on after the caller's callback
			// even when none is passed; the delegate is then never null.
			OnTransitionComplete += () =>
			{
				canvasGroup.blocksRaycasts = true;
			};

			CompleteTransition(tween, OnTransitionComplete);
		}

		public void Disappear(System.Action OnTransitionComplete = null)
		{
			// Turned off before any tween starts, so the element ignores clicks while leaving.
			canvasGroup.blocksRaycasts = false;

			LTDescr tween = null;
			tween = Fade(tween, Out.easing, Out.transition, 1, 0, Out.duration);
			tween = Scale(tween, Out.easing, Out.transition, Vector3.one, Vector3.zero, Out.duration);
			tween = Slide(tween, Out.easing, Out.transition, currentPosition, GetPosition(Out), Out.duration);

			CompleteTransition(tween, OnTransitionComplete);
		}

		void CompleteTransition(LTDescr tween, System.Action OnTransitionComplete)
		{
			// With no effect flag set there is no tween to hook, so the callback is scheduled
			// through Util.CallFrameDelayed with 1 instead.
			if (OnTransitionComplete != null)
			{
				if (tween != null)
				{
					tween.setOnComplete(OnTransitionComplete);
				}
				else
				{
					Util.CallFrameDelayed(1, OnTransitionComplete);
				}
			}
		}

		void OnAlphaChanged(float value)
		{
			if (canvasGroup != null)
			{
				canvasGroup.alpha = value;
			}
		}

		LTDescr Fade(LTDescr tween, LeanTweenType easing, TransitionType transitionType, float from, float to, float duration)
		{
			if (FlagsHelper.HasFlag(transitionType, TransitionType.Fade))
			{
				// Setting the start alpha now avoids showing the old value until the tween's first
				// update.
				OnAlphaChanged(from);
				tween = LeanTween.value(gameObject, OnAlphaChanged, from, to, duration).setEase(easing).setIgnoreTimeScale(ignoreTimeScale);
			}

			return tween;
		}

		LTDescr Scale(LTDescr tween, LeanTweenType easing, TransitionType transitionType, Vector3 from, Vector3 to, float duration)
		{
			if (FlagsHelper.HasFlag(transitionType, TransitionType.Scale))
			{
				rectTransform.localScale = from;
				tween = LeanTween.scale(rectTransform, to, duration).setEase(easing).setIgnoreTimeScale(ignoreTimeScale);
			}

			return tween;
		}

		LTDescr Slide(LTDescr tween, LeanTweenType easing, TransitionType transitionType, Vector3 from, Vector3 to, float duration)
		{
			if (FlagsHelper.HasFlag(transitionType, TransitionType.Slide))
			{
				rectTransform.anchoredPosition = from;
				tween = LeanTween.move(rectTransform, to, duration).setEase(easing).setIgnoreTimeScale(ignoreTimeScale);
			}

			return tween;
		}

		Vector3 GetPosition(Transition transition)
		{
			// Falls back to the resting position, so a null slideTransform or an unmatched case
			// gives a slide with no movement.
			Vector3 position = currentPosition;

			switch (transition.slideType)
			{
				case SlideType.Out:

					// Converts an off-canvas world point into the parent's space and keeps the
					// other axis and the current local z, so Up and Down move only vertically and
					// Left and Right only horizontally.
					switch (transition.slideTarget)
					{
						case SlideTarget.Up:
							position = parentRectTransform.InverseTransformPoint(canvasWorldTopCenter);
							position = new Vector3(currentPosition.x, position.y, rectTransform.localPosition.z);
							break;

						case SlideTarget.Left:
							position = parentRectTransform.InverseTransformPoint(canvasWorldMiddleLeft);
							position = new Vector3(position.x, currentPosition.y, rectTransform.localPosition.z);
							break;

						case SlideTarget.Right:
							position = parentRectTransform.InverseTransformPoint(canvasWorldMiddleRight);
							position = new Vector3(position.x, currentPosition.y, rectTransform.localPosition.z);
							break;

						case SlideTarget.Down:
							position = parentRectTransform.InverseTransformPoint(canvasWorldBottomCenter);
							position = new Vector3(currentPosition.x, position.y, rectTransform.localPosition.z);
							break;
					}

					break;
				case SlideType.Position:
					position = transition.slidePosition;
					break;
				case SlideType.Transform:

					if (transition.slideTransform != null)
					{
						position = transition.slideTransform.anchoredPosition3D;
					}

					break;
			}

			return position;
		}

		void InitBoundaries()
		{
			// Only the size is used: the element's width and height.
			totalBounds = new Bounds(Vector3.zero, Vector3.zero);
			totalBounds.size = new Vector3(rectTransform.rect.width, rectTransform.rect.height, 0);

			// Half the canvas plus the whole element, so an element centred there is fully
			// outside: with a 1080-wide canvas and a 600-wide panel the edge is 540 + 600 = 1140,
			// and the panel spans 840 to 1440, past the 540 border.
			cameraRightEdge = (canvasRectTransform.rect.width / 2) + totalBounds.size.x;
			cameraLeftEdge = -cameraRightEdge;

			cameraTopEdge = (canvasRectTransform.rect.height / 2) + totalBounds.size.y;
			cameraBottomEdge = -cameraTopEdge;

			// Points are built in canvas-local space, turned into world space here and back into
			// parent space in GetPosition.
			canvasWorldTopLeft = canvasRectTransform.TransformPoint(new Vector3(cameraLeftEdge, cameraTopEdge, 0));
			canvasWorldTopCenter = canvasRectTransform.TransformPoint(new Vector3(0, cameraTopEdge, 0));
			canvasWorldTopRight = canvasRectTransform.TransformPoint(new Vector3(cameraRightEdge, cameraTopEdge, 0));
			
			canvasWorldMiddleLeft = canvasRectTransform.TransformPoint(new Vector3(cameraLeftEdge, 0, 0));
			canvasWorldMiddleCenter = canvasRectTransform.TransformPoint(new Vector3(0, 0, 0));
			canvasWorldMiddleRight = canvasRectTransform.TransformPoint(new Vector3(cameraRightEdge, 0, 0));

			canvasWorldBottomLeft = canvasRectTransform.TransformPoint(new Vector3(cameraLeftEdge, cameraBottomEdge, 0));
			canvasWorldBottomCenter = canvasRectTransform.TransformPoint(new Vector3(0, cameraBottomEdge, 0));
			canvasWorldBottomRight = canvasRectTransform.TransformPoint(new Vector3(cameraRightEdge, cameraBottomEdge, 0));
		}
	}
}
