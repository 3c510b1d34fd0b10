/*
 * Fades a CanvasGroup each time the object is enabled, from transparent to opaque or the reverse
 * as fadeType picks, stepping alpha once per frame in a coroutine.
 */
using System.Collections;
using UnityEngine;

namespace AldeRa.BottleShoot.Screen
{
	[RequireComponent(typeof(CanvasGroup))]
	public class LerpCanvas : MonoBehaviour
	{
		private CanvasGroup canvasGroup = null;
		[SerializeField] private float alphaSpeed;
		[SerializeField] private FadeType fadeType;

		/// <summary>
		/// Awake runs before OnEnable, so canvasGroup is set before the switch uses it.
		/// </summary>
		protected virtual void Awake()
		{
			canvasGroup = GetComponent<CanvasGroup>();
		}

		protected virtual void OnEnable()
		{
			switch(fadeType)
			{
				case FadeType.FadeIn:
					canvasGroup.alpha = 0;
					StartCoroutine(FadeIn());
					break;
				case FadeType.FadeOut:
					canvasGroup.alpha = 1;
					StartCoroutine(FadeOut());
					break;
			}
		}

		protected virtual void OnDisable()
		{

		}

		protected virtual IEnumerator FadeIn()
		{
			while(canvasGroup.alpha < 1f)
			{
				// With alphaSpeed 2, alpha goes from 0 to 1 in about half a second.
				canvasGroup.alpha += alphaSpeed * Time.deltaTime;
				yield return null;
			}

			// Pins the exact end value after the last step.
			canvasGroup.alpha = 1f;
		}

		protected virtual IEnumerator FadeOut()
		{
			while(canvasGroup.alpha > 0f)
			{
				canvasGroup.alpha -= alphaSpeed * Time.deltaTime;
				yield return null;
			}
			canvasGroup.alpha = 0f;
		}
	}
}
