/*
 * Tweens the integer shown in a UI Text from its current value to a new one using LeanTween,
 * writing each step back into the text.
 */
using UnityEngine;

using UnityEngine.UI;



public class AnimatedText : MonoBehaviour

{

	[SerializeField]

	private float animDuration = 0.5f;

	private Text animatedText;

	private int targetValue;



	private void Start()

	{

		animatedText = gameObject.GetComponent<Text>();

	}



	public void SetInt(int value)

	{

		targetValue = value;



		// The start value is parsed from the displayed text, so the text must hold an integer. The
		// guards stop writing once the text reaches targetValue. For example, text "3" and
		// SetInt(10) write 3, 4, ... until "10".
		LeanTween.value(gameObject, int.Parse(animatedText.text), value, animDuration).setEase(LeanTweenType.easeInOutQuad).setOnUpdate((float val) =>

			{

				if (value >= int.Parse(animatedText.text) && targetValue > int.Parse(animatedText.text))

				{

					animatedText.text = ((int)val).ToString();

				} else if (value <= int.Parse(animatedText.text) && targetValue < int.Parse(animatedText.text))

				{

					animatedText.text = ((int)val).ToString();

				}

			});

	}

}
