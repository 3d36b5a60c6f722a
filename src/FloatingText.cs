/*
 * ScriptableObject asset holding the default fonts, size, colour, position and travel distance for
 * floating text popups, loaded lazily from Resources as a shared instance. Create builds a
 * temporary TextMeshProUGUI object and chains LeanTween steps. The text scales and rises together,
 * waits 0.4 seconds, fades its alpha to 0 over 0.3 seconds, and is then destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

[CreateAssetMenu]
public class FloatingText : ScriptableObject
{
    private static FloatingText instance;

    [SerializeField] private TMP_FontAsset defaultFont;
    [SerializeField] private TMP_FontAsset defaultCJKFont;
    [SerializeField] private Vector2 defaultRectSize;

    [SerializeField] private Color defaultColor = Color.white;
    [SerializeField] private int defaultFontSize = 50;
    [SerializeField] private Vector3 defaultPosition = Vector3.zero;
    [SerializeField] private float defaultTranslation = 50f;

    public static FloatingText Instance
    {
        get
        {
            // The asset must be at Resources/FloatingText. If none is found, the property returns
            // null and tries loading again on every call.
            if (instance == null)
            {
                instance = Resources.Load<FloatingText>("FloatingText");
            }        
            
            return instance;
        }
    }

    public void Create(
        string textToShow,
        Vector3? popupPosition = null,
        float timeOnScreen = 1f,
        int? translation = null,
        float scaleFactor = 3,
        Vector2? rectTransformSize = null,
        Color? fontColor = null,
        int fontSize = 40,
        TextAlignmentOptions alignment = TextAlignmentOptions.Center,
        TMP_FontAsset fontToUse = null,
        Transform parent = null,
        bool isCJK = false)
    {    
        GameObject container = new GameObject("tempTextGC", typeof(CanvasRenderer), typeof(TextMeshProUGUI));
        // Without a parent, the popup goes under the object tagged "MainCanvas", so one must exist
        // in the scene.
        container.transform.SetParent(parent ?? GameObject.FindGameObjectWithTag("MainCanvas").transform);
        container.transform.localScale = Vector3.one;
        container.GetComponent<RectTransform>().sizeDelta = rectTransformSize.HasValue ? rectTransformSize.Value : defaultRectSize;
        container.GetComponent<RectTransform>().anchoredPosition3D = popupPosition.HasValue ? popupPosition.Value : defaultPosition;
        
        TextMeshProUGUI text = container.GetComponent<TextMeshProUGUI>();
        // An explicit font wins; otherwise isCJK picks the CJK default over the regular one.
        text.font = fontToUse ?? (isCJK ? defaultCJKFont : defaultFont);
        text.color = fontColor.HasValue ? fontColor.Value : defaultColor;
        text.fontSize = fontSize;
        text.fontSizeMax = 250;
        text.fontSizeMin = 14;
        text.text = String.IsNullOrEmpty(textToShow) ? "ERROR" : textToShow;
        text.alignment = alignment;
        text.raycastTarget = false;
        text.outlineWidth = 0.35f;
        text.outlineColor = new Color32(26,142,190,255);

        LeanTween.scale(container, scaleFactor * Vector3.one, timeOnScreen);
        // The rise is relative to the current local y and is cut to an int. With the default
        // translation of 50, a popup at y 100 moves to 150 over timeOnScreen.
        LeanTween.moveLocalY(container, container.transform.localPosition.y + (int)( translation.HasValue ? translation.Value : defaultTranslation), timeOnScreen).setEase(LeanTweenType.easeOutCubic).setOnComplete(()=>
        {

            LeanTween.delayedCall(0.4f, () => {

                LeanTween.value(container, 1, 0, 0.3f).setOnUpdate((value)=>
                {
                    text.alpha = value;
                }).setOnComplete(()=>
                {
                    // Checks that the object still exists, since it may have been destroyed with
                    // its parent during the roughly 0.7-second fade tail.
                    if (container != null)
                    {
                        Destroy(container);
                    }
                });
            });
        });
    }
}
