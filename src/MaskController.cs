/*
 * Feeds a mask shader on this object's Image with the highlight rect's corners as fractions of
 * this rect, size values scaled by radius and aspect ratios, and the feather. It recomputes every
 * frame, in the editor too.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class MaskController : MonoBehaviour {
	public RectTransform highlightMask;

	[Range(0f, 1f)]
	public float radius;

	[Range(0f, 0.2f)]
	public float feather;

	private float canvasRatio;
	private float maskRatio;

	private void Start() {
		UpdateMask();
	}

	private void Update() {
		UpdateMask();
	}

	private void UpdateMask() {
		Material mat = GetComponent<Image>().material;
		Vector3[] v = new Vector3[4];
		Vector3[] c = new Vector3[4];
		highlightMask.GetWorldCorners(v);
		if (!highlightMask.gameObject.activeSelf) {
			// When the highlight object is inactive, its corners become zero vectors, so the
			// normalized corners collapse to one point and width and height become 0.
			v = new Vector3[4];
		} 
		GetComponent<RectTransform>().GetWorldCorners(c);
		// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so indices 0 and 2
		// span the rect; this rect at (0,0)-(1000,500) with the highlight at (200,100)-(400,200)
		// gives (0.2, 0.2, 0.4, 0.4).
		Vector4 corners = new Vector4((v[0].x - c[0].x) / (c[2].x - c[0].x),
										(v[0].y - c[0].y) / (c[2].y - c[0].y),
			                            (v[2].x - c[0].x) / (c[2].x - c[0].x),
			                            (v[2].y - c[0].y) / (c[2].y - c[0].y));
		float width = corners.z - corners.x;
		float height = corners.w - corners.y;

		// Continuing that example, the highlight is wider, maskRatio is 0.2/0.2 = 1 and
		// canvasRatio is 0.5, so radius 1 yields _Width 0.05 and _Height 0.1.
		if (highlightMask.rect.width >= highlightMask.rect.height) {
			maskRatio = width != 0 ? height / width : 0;
			canvasRatio = (c[2].y - c[0].y) / (c[2].x - c[0].x);
			mat.SetFloat("_Width", width * radius * 0.5f * canvasRatio * maskRatio);
			mat.SetFloat("_Height", height * radius * 0.5f);
		} else {
			maskRatio = height != 0 ? width / height : 0;
			canvasRatio = (c[2].y - c[0].y) / (c[2].x - c[0].x);
			mat.SetFloat("_Width", width * radius * 0.5f);
			mat.SetFloat("_Height", height * radius * 0.5f * maskRatio / canvasRatio);
		}
		mat.SetVector("_Corners", corners);
		mat.SetFloat("_CanvasRatio", canvasRatio);
		mat.SetFloat("_Feather", feather);
	}

}
