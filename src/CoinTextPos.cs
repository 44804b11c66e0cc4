/*
 * Each frame sets the image's anchored position from how many digits GameManager.Gold has, moving
 * x left as it grows.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat;

public class CoinTextPos : MonoBehaviour {

	public Image image;
	Vector2 returnPos;

	void Update()
	{
		image.rectTransform.anchoredPosition = imagePos ();

	}

	Vector2 imagePos()
	{

		// Negative gold matches no branch, so x keeps its previous value, 0 at first.
		if ( GameManager.Gold >= 0 && GameManager.Gold < 10 )
		{
			returnPos.x = 50f;

		}
		else if ( GameManager.Gold >= 10 && GameManager.Gold < 100)
		{
			returnPos.x = 42f;
		}
		else if ( GameManager.Gold >= 100 && GameManager.Gold < 1000)
		{
			returnPos.x = 36f;
		}
		else if ( GameManager.Gold >= 1000 && GameManager.Gold < 10000)
		{
			// For example, 2500 gold lands here and gives x 24.
			returnPos.x = 24f;
		}

		else if ( GameManager.Gold >= 10000)
		{
			returnPos.x = 16f;
		}			

		returnPos.y = 1.7f;
		return returnPos;

	}



}
