namespace BrataRen.MenuSystem

{

	/// <summary>
	/// The effects of a transition; flags, so they combine.
	/// </summary>
	[System.Flags]

	public enum TransitionType

	{

		Fade = 1,

		Scale = 2,

		Slide = 4

	}



	/// <summary>
	/// Where a slide goes: out past a canvas edge, to a set position, or to another transform's
	/// position.
	/// </summary>
	public enum SlideType

	{

		Out,

		Position,

		Transform

	}



	public enum SlideTarget

	{

		Up,

		Left,

		Right,

		Down

	}

}
