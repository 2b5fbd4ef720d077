namespace Prinelix.MultiSegmentDisplay
{
	/// <summary>
	/// The shapes in which the segments of a <see cref="MultiSegmentDisplay"/> can be drawn.
	/// </summary>
	public enum SegmentShapes
	{
		/// <summary>Square segments.</summary>
		Square,
		/// <summary>Round segments.</summary>
		Round
	}

	/// <summary>
	/// The sets of pre-defined colors that can be applied to a <see cref="MultiSegmentDisplay"/>.
	/// </summary>
	public enum ColorSchemes
	{
		/// <summary>No scheme: the colors are set individually.</summary>
		None,
		/// <summary>Dark gray segments on a light gray background.</summary>
		LCD,
		/// <summary>Orange segments on a black background.</summary>
		Orange,
		/// <summary>Lime segments on a dark green background.</summary>
		Green,
		/// <summary>Light sky blue segments on a midnight blue background.</summary>
		Blue,
		/// <summary>Black segments on a light sky blue background.</summary>
		Sky,
		/// <summary>Red segments on a black background.</summary>
		Red
	}

	/// <summary>
	/// The alignments of the display text within the characters of a <see cref="MultiSegmentDisplay"/>.
	/// </summary>
	public enum Alignments
	{
		/// <summary>The text starts at the first character, padded with spaces on the right.</summary>
		Left,
		/// <summary>The text ends at the last character, padded with spaces on the left.</summary>
		Right
	}

	/// <summary>
	/// The sides and corners of a <see cref="MultiSegmentDisplay"/> from which background shading originates.
	/// </summary>
	public enum BackShadingOrigins
	{
		/// <summary>The top left corner.</summary>
		TopLeft,
		/// <summary>The top right corner.</summary>
		TopRight,
		/// <summary>The bottom right corner.</summary>
		BottomRight,
		/// <summary>The bottom left corner.</summary>
		BottomLeft,
		/// <summary>The middle of the left side.</summary>
		Left,
		/// <summary>The middle of the right side.</summary>
		Right,
		/// <summary>The middle of the top side.</summary>
		Top,
		/// <summary>The middle of the bottom side.</summary>
		Bottom
	}
}
