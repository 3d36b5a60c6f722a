namespace BrataRen.Tutorial {
	/// <summary>
	/// Kinds of highlight. Neither the code nor the tutorial data names one yet.
	/// </summary>
	public enum HighlightType {
	}

	/// <summary>
	/// Kinds of hand animation. Neither the code nor the tutorial data names one yet.
	/// </summary>
	public enum AnimationType {
	}
}
