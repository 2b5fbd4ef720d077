/*
 * Tests drive the display as a program would: each builds one with NewDisplay, paints it with
 * DrawToBitmap and reads pixels at positions computed from a layout of 38 units per character, a
 * 4-unit margin and a 5-unit step per segment. AssertShows ties the painted cells back to the
 * glyph patterns of Character, so a wrong glyph or wrong padding fails there. The event and dialog
 * tests record what their handlers see in instance fields, which start empty because xUnit creates
 * a new instance of the class for each test. Colors read from bitmaps are compared with ToArgb,
 * since Color equality also compares how a color was named.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Prinelix.MultiSegmentDisplay.Tests
{
	/// <summary>
	/// Tests of the <see cref="MultiSegmentDisplay"/> control, used as a program uses it and painted with DrawToBitmap.
	/// </summary>
	public class MultiSegmentDisplayTests
	{
		/// <summary>
		/// Indices passed to CharacterChanged, in the order they were raised.
		/// </summary>
		private List<int> m_Changed = new List<int>();
		/// <summary>
		/// Title of the purchase dialog once ClosePurchaseDialog has found it; stays null if no
		/// dialog ever opens.
		/// </summary>
		private string m_DialogText = null;

		/// <summary>
		/// Creates a display of the default nine characters, 694 pixels wide, so that with its single border
		/// each of the 38 units of a character measures 2 pixels, a segment 8 and the height is 106.
		/// </summary>
		private static MultiSegmentDisplay NewDisplay()
		{
			MultiSegmentDisplay Display = new MultiSegmentDisplay();
			Display.LicenceKey = "any key"; // creates the licence, as the Load event would
			// The height follows the width; with a single border 694 gives (694 - 2) / (38 * 9 +
			// 4) = 692 / 346 = 2 pixels a unit.
			Display.Width = 694;
			return Display;
		}

		private static Bitmap Paint(MultiSegmentDisplay display)
		{
			Bitmap Image = new Bitmap(display.Width, display.Height);
			display.DrawToBitmap(Image, new Rectangle(0, 0, display.Width, display.Height));
			return Image;
		}

		/// <summary>
		/// Reads the pixel at offset across and down from the top left corner of a segment of a display with a single border.
		/// </summary>
		private static int Pixel(Bitmap image, int unit, int cell, int row, int column, int offset)
		{
			// Trace for unit 2, cell 1, column 3, offset 4: x = 1 + 2 * (4 + 38 + 15) + 4 = 119;
			// the leading 1 skips the single border.
			return image.GetPixel(1 + unit * (4 + 38 * cell + 5 * column) + offset, 1 + unit * (4 + 5 * row) + offset).ToArgb();
		}

		/// <summary>
		/// Checks that each cell shows the glyph of its character in expected: lit segments in ForeColor, unlit ones
		/// in UnlitSegmentColor, where the UNLICENSED overlay leaves them to be seen.
		/// </summary>
		private static void AssertShows(MultiSegmentDisplay display, string expected)
		{
			Assert.Equal(expected.Length, display.Characters.Count);
			Bitmap Image = Paint(display);
			// Recovers the unit from the width the same way NewDisplay sets it, so it stays right
			// after NumberOfCharacters or Width change the size: 694 gives 2, 1040 gives 1038 /
			// 346 = 3.
			int Unit = (display.Width - 2) / (38 * expected.Length + 4);
			int Lit = display.ForeColor.ToArgb();
			int Unlit = display.UnlitSegmentColor.ToArgb();
			int Seen = 0;
			for (int Cell = 0; Cell < expected.Length; Cell++)
			{
				// A free Character, in no collection, serves only to expand the expected glyph
				// into its 9 x 7 pattern.
				Character Expected = new Character();
				Expected.Value = expected[Cell];
				for (int Row = 0; Row < 9; Row++)
				{
					for (int Column = 0; Column < 7; Column++)
					{
						// An offset of two units reads inside the segment, away from its edges and
						// any rounded corner.
						int Shown = Pixel(Image, Unit, Cell, Row, Column, Unit * 2);
						if (Shown == Lit || Shown == Unlit) // else under the overlay
						{
							Assert.Equal(Expected.Pattern[Row, Column] == 1 ? Lit : Unlit, Shown);
							Seen++;
						}
					}
				}
			}
			// At least two thirds of the segments must be readable: for nine cells, more than 9 *
			// 63 * 2 / 3 = 378, so an overlay cannot hide a wrong display.
			Assert.True(Seen > expected.Length * 63 * 2 / 3, Seen + " segments seen");
		}

		/// <summary>
		/// Scans every pixel, so it is only used on single display-sized bitmaps.
		/// </summary>
		private static int Count(Bitmap image, Color color)
		{
			int Found = 0;
			for (int X = 0; X < image.Width; X++)
			{
				for (int Y = 0; Y < image.Height; Y++)
				{
					if (image.GetPixel(X, Y).ToArgb() == color.ToArgb())
					{
						Found++;
					}
				}
			}
			return Found;
		}

		private void OnCharacterChanged(int index)
		{
			m_Changed.Add(index);
		}

		private void ClosePurchaseDialog(object sender, EventArgs e)
		{
			// The timer ticks while the dialog runs its own message loop; the first
			// UnlicensedDialog found is recorded and closed through its OK button.
			foreach (Form Open in Application.OpenForms)
			{
				if (Open is UnlicensedDialog)
				{
					m_DialogText = Open.Text;
					((Button) Open.AcceptButton).PerformClick();
					// Returns at once rather than go on enumerating OpenForms after the dialog has
					// been told to close.
					return;
				}
			}
		}

		[Fact]
		public void DisplayTextShowsOneGlyphACellPaddedByAlignment()
		{
			MultiSegmentDisplay Display = NewDisplay();
			Display.DisplayText = "Hi, 42!";
			AssertShows(Display, "Hi, 42!  ");
			Display.Alignment = Alignments.Right;
			AssertShows(Display, "  Hi, 42!");
			Display.DisplayText = "AaBbCc1234";
			// With Right alignment still set, text longer than the nine cells loses its end, not
			// its start.
			AssertShows(Display, "AaBbCc123");
		}

		[Fact]
		public void SettingACharactersValueChangesItsCellAndRaisesCharacterChanged()
		{
			MultiSegmentDisplay Display = NewDisplay();
			Display.Characters.CharacterChanged += new CharacterChangedEventHandler(OnCharacterChanged);
			// Index 8 is the last of the default nine characters; the assertions expect exactly
			// one event, for that index, and only that cell to change.
			Display.Characters[8].Value = 'x';
			Assert.Equal(new int[] { 8 }, m_Changed.ToArray());
			AssertShows(Display, "AaBbCc12x");
		}

		[Fact]
		public void EachPrintableCharacterHasItsOwnGlyphOnTheBaselineAndOthersAreBlank()
		{
			// The character stays in the display's collection, so each Value set below also raises
			// CharacterChanged, with no handler attached.
			Character C = NewDisplay().Characters[0];
			List<string> Glyphs = new List<string>();
			for (char Value = ' '; Value <= '~'; Value++)
			{
				C.Value = Value;
				string Glyph = "";
				int Lowest = -1;
				for (int Row = 0; Row < 9; Row++)
				{
					for (int Column = 0; Column < 7; Column++)
					{
						Glyph += C.Pattern[Row, Column];
						if (C.Pattern[Row, Column] == 1)
						{
							// Rows are scanned top to bottom, so this ends as the lowest row with
							// a lit segment: row 6 is the baseline and only g, j, p, q and y reach
							// below it.
							Lowest = Row;
						}
					}
				}
				// All 95 printable characters, space to '~', must expand to distinct patterns.
				Assert.DoesNotContain(Glyph, Glyphs);
				Glyphs.Add(Glyph);
				if (Char.IsLetterOrDigit(Value))
				{
					Assert.True("gjpqy".IndexOf(Value) >= 0 ? Lowest > 6 : Lowest == 6, Value + " ends on row " + Lowest);
				}
			}
			string Blank = new string('0', 63);
			Assert.Equal(Blank, Glyphs[0]);
			// Glyphs is indexed by value minus space, matching the order of the table in
			// Character.
			Assert.Equal("010000001000000100000010000001000000100000011111000000000000000", Glyphs['L' - ' ']);
			// Tab, DEL and an accented letter lie outside space to '~' and must give an all-zero
			// pattern.
			foreach (char Other in new char[] { '\t', '\u007f', '\u00e9' })
			{
				C.Value = Other;
				foreach (int Segment in C.Pattern)
				{
					Assert.Equal(0, Segment);
				}
			}
		}

		[Fact]
		public void ColorSchemeSetsTheFourColorsUntilOneIsSetByHand()
		{
			MultiSegmentDisplay Display = NewDisplay();
			ColorSchemes[] Schemes = new ColorSchemes[] { ColorSchemes.LCD, ColorSchemes.Orange, ColorSchemes.Green, ColorSchemes.Blue, ColorSchemes.Sky, ColorSchemes.Red };
			// Columns are ForeColor, BackColor, BackShadingColor and UnlitSegmentColor, one row
			// for each entry of Schemes.
			Color[,] Colors = new Color[,]
			{
				{ Color.DimGray, Color.Gainsboro, Color.Gainsboro, Color.LightGray },
				{ Color.Orange, Color.Black, Color.Black, Color.Black },
				{ Color.Lime, Color.DarkGreen, Color.DarkGreen, Color.Green },
				{ Color.LightSkyBlue, Color.MidnightBlue, Color.MidnightBlue, Color.DarkBlue },
				{ Color.Black, Color.LightSkyBlue, Color.LightSkyBlue, Color.SkyBlue },
				{ Color.Red, Color.Black, Color.Black, Color.Black }
			};
			for (int Scheme = 0; Scheme < Schemes.Length; Scheme++)
			{
				Display.ColorScheme = Schemes[Scheme];
				Assert.Equal(Schemes[Scheme], Display.ColorScheme);
				Assert.Equal(Colors[Scheme, 0], Display.ForeColor);
				Assert.Equal(Colors[Scheme, 1], Display.BackColor);
				Assert.Equal(Colors[Scheme, 2], Display.BackShadingColor);
				Assert.Equal(Colors[Scheme, 3], Display.UnlitSegmentColor);
			}
			// Setting any one of the four colors by hand must drop the scheme to None, so the
			// scheme is reapplied before each of the other three.
			Display.ForeColor = Color.White;
			Assert.Equal(ColorSchemes.None, Display.ColorScheme);
			Display.ColorScheme = ColorSchemes.Red;
			Display.BackColor = Color.White;
			Assert.Equal(ColorSchemes.None, Display.ColorScheme);
			Display.ColorScheme = ColorSchemes.Red;
			Display.UnlitSegmentColor = Color.White;
			Assert.Equal(ColorSchemes.None, Display.ColorScheme);
			Display.ColorScheme = ColorSchemes.Red;
			Display.BackShadingColor = Color.White;
			Assert.Equal(ColorSchemes.None, Display.ColorScheme);
		}

		[Fact]
		public void BackShadingRunsFromBackColorAtTheOriginToBackShadingColor()
		{
			MultiSegmentDisplay Display = NewDisplay();
			Display.BackColor = Color.White;
			Display.BackShadingColor = Color.Black;
			// A point in the margin near each origin, in the order of BackShadingOrigins; the far point is opposite it
			Point[] Near = new Point[] { new Point(3, 3), new Point(690, 3), new Point(690, 102), new Point(3, 102), new Point(3, 53), new Point(690, 53), new Point(347, 3), new Point(347, 102) };
			for (int Origin = 0; Origin < Near.Length; Origin++)
			{
				Display.BackShadingOrigin = (BackShadingOrigins) Origin;
				Bitmap Image = Paint(Display);
				Assert.True(Image.GetPixel(Near[Origin].X, Near[Origin].Y).GetBrightness() > 0.9, Display.BackShadingOrigin + " near");
				// The far point mirrors the near one across the 694 x 106 control: x becomes 693 -
				// x and y becomes 105 - y.
				Assert.True(Image.GetPixel(693 - Near[Origin].X, 105 - Near[Origin].Y).GetBrightness() < 0.1, Display.BackShadingOrigin + " far");
			}
		}

		[Fact]
		public void BackgroundImageIsDrawnInsteadOfTheShadingInEachLayout()
		{
			MultiSegmentDisplay Display = NewDisplay();
			Display.BackColor = Color.Blue;
			Display.BackShadingColor = Color.White;
			Bitmap Background = new Bitmap(200, 200);
			Graphics G = Graphics.FromImage(Background);
			G.Clear(Color.Lime);
			G.FillRectangle(Brushes.Red, 0, 0, 100, 200);
			G.Dispose();
			Display.BackgroundImage = Background;
			// Colors in the top margin at these X: R for the image's left half, G for its right half, B for BackColor
			int[] X = new int[] { 3, 150, 255, 370, 690 };
			ImageLayout[] Layouts = new ImageLayout[] { ImageLayout.None, ImageLayout.Tile, ImageLayout.Stretch, ImageLayout.Center, ImageLayout.Zoom };
			// Worked for Zoom: the 200 x 200 image scales to 106 x 106 centered on x 347, spanning
			// 294 to 400, so 255 shows BackColor, 370 the lime half and 690 BackColor again.
			// Center puts the unscaled image from 247 to 447, Tile repeats it every 200 pixels.
			string[] Expected = new string[] { "RGBBB", "RGRGR", "RRRGG", "BBRGB", "BBBGB" };
			for (int Layout = 0; Layout < Layouts.Length; Layout++)
			{
				Display.BackgroundImageLayout = Layouts[Layout];
				Bitmap Image = Paint(Display);
				string Shown = "";
				foreach (int Across in X)
				{
					Color Pixel = Image.GetPixel(Across, 3);
					Shown += Pixel.ToArgb() == Color.Red.ToArgb() ? "R" : Pixel.ToArgb() == Color.Lime.ToArgb() ? "G" : Pixel.ToArgb() == Color.Blue.ToArgb() ? "B" : "?";
				}
				Assert.Equal(Layouts[Layout] + " " + Expected[Layout], Layouts[Layout] + " " + Shown);
			}
		}

		[Fact]
		public void BorderStyleSetsTheBorderWidthAndRefitsTheSegments()
		{
			MultiSegmentDisplay Display = NewDisplay();
			Assert.Equal(106, Display.Height);
			// With a single border the control is 106 high; Fixed3D adds one pixel, with
			// ControlDark outside WindowFrame, and None takes two away, leaving BackColor at the
			// edge.
			Assert.Equal(SystemColors.WindowFrame.ToArgb(), Paint(Display).GetPixel(0, 50).ToArgb());
			Display.BorderStyle = BorderStyle.Fixed3D;
			Assert.Equal(107, Display.Height);
			Bitmap Image = Paint(Display);
			Assert.Equal(SystemColors.ControlDark.ToArgb(), Image.GetPixel(0, 50).ToArgb());
			Assert.Equal(SystemColors.WindowFrame.ToArgb(), Image.GetPixel(1, 50).ToArgb());
			Display.BorderStyle = BorderStyle.None;
			Assert.Equal(104, Display.Height);
			Assert.Equal(Display.BackColor.ToArgb(), Paint(Display).GetPixel(0, 50).ToArgb());
		}

		[Fact]
		public void SegmentShapeDrawsSquareOrRoundSegments()
		{
			MultiSegmentDisplay Display = NewDisplay();
			Display.DisplayText = "-";
			// Row 3 of '-' is lit from column 1 to 5, row 2 is unlit
			Bitmap Square = Paint(Display);
			Display.SegmentShape = SegmentShapes.Round;
			Bitmap Round = Paint(Display);
			foreach (int Row in new int[] { 2, 3 })
			{
				int Expected = Row == 3 ? Display.ForeColor.ToArgb() : Display.UnlitSegmentColor.ToArgb();
				// Unit 2 is fixed by NewDisplay; offset 0 is the top left corner of the segment,
				// which a square segment fills and a round one leaves in the background color,
				// while offset 4 lies inside either shape.
				Assert.Equal(Expected, Pixel(Square, 2, 0, Row, 1, 0));
				Assert.Equal(Expected, Pixel(Round, 2, 0, Row, 1, 4));
				Assert.NotEqual(Expected, Pixel(Round, 2, 0, Row, 1, 0));
			}
		}

		[Fact]
		public void NumberOfCharactersChangesTheWidthByACharacterEach()
		{
			MultiSegmentDisplay Display = NewDisplay();
			Display.NumberOfCharacters = 12;
			// Each character adds or removes 38 units of 2 pixels, 76 pixels, and the height stays
			// 106.
			Assert.Equal(694 + 3 * 76, Display.Width);
			Assert.Equal(106, Display.Height);
			AssertShows(Display, "AaBbCc123   ");
			Display.NumberOfCharacters = 4;
			Assert.Equal(694 - 5 * 76, Display.Width);
			AssertShows(Display, "AaBb");
			// Zero is expected to be refused, leaving four characters and the same width.
			Display.NumberOfCharacters = 0;
			Assert.Equal(4, Display.NumberOfCharacters);
			Assert.Equal(4, Display.Characters.Count);
			Assert.Equal(694 - 5 * 76, Display.Width);
		}

		[Fact]
		public void WidthRescalesTheSegmentsAndTheHeightFollows()
		{
			MultiSegmentDisplay Display = NewDisplay();
			Display.Width = 1040;
			Assert.Equal(158, Display.Height);
			// The height cannot be set apart from the width: 1040 gives a unit of 3 and a height
			// of 158, and setting 300 leaves it at 158.
			Display.Height = 300;
			Assert.Equal(158, Display.Height);
			AssertShows(Display, "AaBbCc123");
		}

		[Fact]
		public void LoadShowsThePurchaseDialogAndPaintWritesUnlicensed()
		{
			Form Host = new Form();
			MultiSegmentDisplay Display = new MultiSegmentDisplay();
			// No border, so the counts below see only the display's own pixels.
			Display.BorderStyle = BorderStyle.None;
			Host.Controls.Add(Display);
			Timer Closer = new Timer();
			Closer.Interval = 200;
			Closer.Tick += new EventHandler(ClosePurchaseDialog);
			Closer.Start();
			// Show raises Load, which is expected to open the purchase dialog modally; Show
			// returns only after the timer has closed it.
			Host.Show();
			Closer.Stop();
			Assert.Equal("Multi Segment Display", m_DialogText);
			Display.LicenceKey = "ABCD-1234";
			Assert.Equal("ABCD-1234", Display.LicenceKey);
			Assert.False(Display.Licensed);
			Bitmap Dark = Paint(Display);
			// With the default colors the UNLICENSED text is expected in white and nothing in
			// black; after LCD the two colors swap.
			Assert.True(Count(Dark, Color.White) > 200);
			Assert.Equal(0, Count(Dark, Color.Black));
			Display.ColorScheme = ColorSchemes.LCD;
			Bitmap Light = Paint(Display);
			Assert.True(Count(Light, Color.Black) > 200);
			Assert.Equal(0, Count(Light, Color.White));
			Host.Close();
		}
	}
}
