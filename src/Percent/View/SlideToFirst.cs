/*
 * Scrolls the attached ScrollRect to its top-left whenever crossPromotion reports the SHOW state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Percent.View
{
	public class SlideToFirst : MonoBehaviour {

		public CrossPromotion crossPromotion;

		ScrollRect scrollRect;

		/// <summary>
		/// Requires crossPromotion to be assigned and a ScrollRect on this object.
		/// </summary>
		void Awake()
		{
			crossPromotion.onStateChange += onCrossPromotionStateChange;
			scrollRect = GetComponent<ScrollRect>();
		}

		void onCrossPromotionStateChange(CrossPromotion.Status state)
		{
			if (state != CrossPromotion.Status.SHOW)
				return;

			move();
		}

		internal void move()
		{
			scrollRect.normalizedPosition = new Vector2(0, 1.0f);
		}
	
	}
}
