/*
 * Serializable settings for one direction of a menu's transition: which effects run, their
 * duration and easing, and where a slide starts or ends.
 */
using System;
using UnityEngine;

namespace BrataRen.MenuSystem
{
	[Serializable]
	public class Transition
	{
		[SerializeField]
		public SlideType slideType;

		[SerializeField]
		public RectTransform slideTransform;

		[SerializeField]
		public float duration = 1.0f;

		[SerializeField]
		public LeanTweenType easing = LeanTweenType.linear;

		[SerializeField, EnumFlags]
		public TransitionType transition = TransitionType.Fade;

		[SerializeField]
		public SlideTarget slideTarget = SlideTarget.Down;

		[SerializeField]
		public Vector2 slidePosition = Vector2.zero;
	}
}
