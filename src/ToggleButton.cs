/*
 * Shows a boolean state by swapping the first child's Image between the on and off sprites.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
[Serializable]
public class ToggleButton : MonoBehaviour
{

	[SerializeField] private Sprite onSprite;
	[SerializeField] private Sprite offSprite;

	private bool isOn = false;
    private Image targetImage;

	void Awake()
	{
        // Awake needs at least one child. A child without an Image leaves targetImage null, so
        // Toggle only records the state.
        Transform image = transform.GetChild(0);
        if (image != null)
        {
            targetImage = image.GetComponent<Image>();
        }
    }

	public void Toggle(bool value)
	{
		isOn = value;

        if (targetImage != null)
		    targetImage.sprite = isOn ? onSprite : offSprite;
	}
}
