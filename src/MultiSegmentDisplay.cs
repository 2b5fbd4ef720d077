using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Prinelix.MultiSegmentDisplay
{
	/// <summary>
	/// A display control emulating multi-segment character hardware displays
	/// </summary>
	[ToolboxBitmap(typeof(MultiSegmentDisplay))]
	public class MultiSegmentDisplay : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private float m_SegmentSize = 4;
		private CharacterCollection m_Characters;
		private float m_NumberOfCharacters = 9;
		private float m_SegmentSpacing = 1;
		private string m_DisplayText = "AaBbCc123";
		private string DisplayTextInternal = "AaBbCc123";
		private bool DisplayTextBeingSet = false;
		private System.Windows.Forms.BorderStyle m_BorderStyle = BorderStyle.FixedSingle;
		private int BorderWidth = 1;
		public Color m_UnlitSegmentColor;
		private SegmentShapes m_SegmentShape;
		private Licensing Licence = null;
		private bool ResizingInternally = false;
		private int FixedHeight;
		private ColorSchemes m_ColorScheme = ColorSchemes.None;
		private float CharacterWidth;
		private Alignments m_Alignment;
		private Color m_BackShadingColor = Color.MidnightBlue;
		private Image m_BackgroundImage;
		private bool SettingColorScheme = false;
		private BackShadingOrigins m_BackShadingOrigin;

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiSegmentDisplay"/> class.
		/// </summary>
		public MultiSegmentDisplay()
		{
			InitializeComponent();
			m_Characters = new CharacterCollection();
			m_Characters.CharacterChanged += new CharacterChangedEventHandler(OnCharacterChanged);
			PopulateCharacters();
			SetCharacters();
			// SetSegmentSize below replaces this with the height derived from the current width.
			FixedHeight = this.Height;
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetSegmentSize();
			// These setters run with SettingColorScheme false, so they leave ColorScheme at None.
			ForeColor = Color.LightSkyBlue;
			BackColor = Color.MidnightBlue;
			m_UnlitSegmentColor = Color.DarkBlue;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
			this.BackColor = Color.DarkGreen;
			this.ForeColor = Color.Lime;
			this.Name = "MultiSegmentDisplay";
            this.Size = new System.Drawing.Size(346, 34);
            this.Resize += new System.EventHandler(this.MultiSegmentDisplay_Resize);
            this.Load += new System.EventHandler(this.MultiSegmentDisplay_Load);
            this.SizeChanged += new System.EventHandler(this.MultiSegmentDisplay_SizeChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MultiSegmentDisplay_Paint);

        }

		#region Properties

		/// <summary>
		/// Gets or sets the color of the control's background shading.
		/// </summary>
		/// <value>The color of the back shading to apply to the control.</value>
		[Category("Appearance")]
		[Description("Color of the control's background shading")]
		public Color BackShadingColor
		{
			get
			{
				return m_BackShadingColor;
			}
			set
			{
				if (!SettingColorScheme)
				{
					m_ColorScheme = ColorSchemes.None;
				}
				m_BackShadingColor = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets an image to display on the control's background.
		/// </summary>
		/// <value>The background image to display on the control.</value>
		[Category("Appearance")]
		[Description("The image shown on the control's background")]
		public Image BackgroundImage
		{
			get
			{
				return m_BackgroundImage;
			}
			set
			{
				m_BackgroundImage = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the background shading origin.
		/// </summary>
		/// <value>The side or corner of the control from which background shading originates.</value>
		[Category("Appearance")]
		[Description("The side or corner of the control from which background shading originates")]
		[DefaultValue(BackShadingOrigins.TopLeft)]
		public BackShadingOrigins BackShadingOrigin
		{
			get
			{
				return m_BackShadingOrigin;
			}
			set
			{
				m_BackShadingOrigin = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the color scheme.
		/// </summary>
		/// <value>The set of pre-defined colors to apply to the control.</value>
		[Category("Appearance")]
		[Description("Set of pre-defined color schemes")]
		[DefaultValue(ColorSchemes.None)]
		public ColorSchemes ColorScheme
		{
			get
			{
				return m_ColorScheme;
			}
			set
			{
				// While this flag is set, the ForeColor and BackColor setters do not reset
				// m_ColorScheme to None. The shading and unlit colors are written to their fields
				// directly for the same reason. ColorSchemes.None leaves all colors unchanged.
				SettingColorScheme = true;
				m_ColorScheme = value;
				if (m_ColorScheme == ColorSchemes.LCD)
				{
					ForeColor = Color.DimGray;
					BackColor = Color.Gainsboro;
					m_BackShadingColor = Color.Gainsboro;
					m_UnlitSegmentColor = Color.LightGray;
				}
				else if (m_ColorScheme == ColorSchemes.Orange)
				{
					ForeColor = Color.Orange;
					BackColor = Color.Black;
					m_BackShadingColor = Color.Black;
					m_UnlitSegmentColor = Color.Black;
				}
				else if (m_ColorScheme == ColorSchemes.Green)
				{
					ForeColor = Color.Lime;
					BackColor = Color.DarkGreen;
					m_BackShadingColor = Color.DarkGreen;
					m_UnlitSegmentColor = Color.Green;
				}
				else if (m_ColorScheme == ColorSchemes.Blue)
				{
					ForeColor = Color.LightSkyBlue;
					BackColor = Color.MidnightBlue;
					m_BackShadingColor = Color.MidnightBlue;
					m_UnlitSegmentColor = Color.DarkBlue;
				}
				else if (m_ColorScheme == ColorSchemes.Sky)
				{
					ForeColor = Color.Black;
					BackColor = Color.LightSkyBlue;
					m_BackShadingColor = Color.LightSkyBlue;
					m_UnlitSegmentColor = Color.SkyBlue;
				}
				else if (m_ColorScheme == ColorSchemes.Red)
				{
					ForeColor = Color.Red;
					BackColor = Color.Black;
					m_BackShadingColor = Color.Black;
					m_UnlitSegmentColor = Color.Black;
				}
				this.Invalidate();
				SettingColorScheme = false;
			}
		}

		/// <summary>
		/// Gets or sets the border style.
		/// </summary>
		/// <value>The style of the border to display around the control.</value>
		[Category("Appearance")]
		[Description("Style of the control's border")]
		[DefaultValue(BorderStyle.FixedSingle)]
		public BorderStyle BorderStyle
		{
			get
			{
				return m_BorderStyle;
			}
			set
			{
				if (value != m_BorderStyle)
				{
					m_BorderStyle = value;
					// BorderWidth is the number of pixels the painted border takes on each side,
					// matching the lines drawn in Paint. Segment sizes are recalculated because
					// the usable width changes.
					if (m_BorderStyle == BorderStyle.None)
					{
						BorderWidth = 0;
					}
					else if (m_BorderStyle == BorderStyle.FixedSingle)
					{
						BorderWidth = 1;
					}
					else if (m_BorderStyle == BorderStyle.Fixed3D)
					{
						BorderWidth = 2;
					}
					SetSegmentSize();
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of the control's foreground.
		/// </summary>
		/// <value>The color to apply to the control's lit segments.</value>
		[Category("Appearance")]
		[Description("The control's foreground color")]
		public Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				// Setting a color by hand means the control no longer matches any predefined
				// scheme.
				if (!SettingColorScheme)
				{
					m_ColorScheme = ColorSchemes.None;
				}
				base.ForeColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the color of the control's background.
		/// </summary>
		/// <value>The color to apply to the control's background.</value>
		[Category("Appearance")]
		[Description("The control's background color")]
		public Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				if (!SettingColorScheme)
				{
					m_ColorScheme = ColorSchemes.None;
				}
				base.BackColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of characters.
		/// </summary>
		/// <value>The number of characters displayed by the control.</value>
		[Category("Content")]
		[Description("The number of characters the control can display")]
		[DefaultValue(9)]
		public int NumberOfCharacters
		{
			get
			{
				return (int) m_NumberOfCharacters;
			}
			set
			{
				// Values below 1 are ignored.
				if (value >= 1)
				{
					ResizingInternally = true;
					// The delta uses the old count and the current CharacterWidth, so the field
					// must be updated after this line. With ResizingInternally set, the resize
					// handlers skip SetSegmentSize. Segment sizes stay as they are and the control
					// grows or shrinks by whole characters. For example, going from 9 to 10
					// characters at 37.78 px adds 37 px.
					this.Width = this.Width + (int) ((value - m_NumberOfCharacters) * CharacterWidth);
					ResizingInternally = false;
					m_NumberOfCharacters = value;
					PopulateCharacters();
					SetCharacters();
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets alignment of DisplayText.
		/// </summary>
		/// <value>The alignment of the control's display text.</value>
		[Category("Appearance")]
		[Description("Alignment of DisplayText")]
		public Alignments Alignment
		{
			get
			{
				return m_Alignment;
			}
			set
			{
				m_Alignment = value;
				DisplayTextInternal = m_DisplayText; // To reset padding
				SetCharacters();
			}
		}


		/// <summary>
		/// Gets the collection of Character objects contained by the control.
		/// </summary>
		/// <value>The control's collection of Character objects.</value>
		[Category("Content")]
		[Description("Collection of Character objects")]
		public CharacterCollection Characters
		{
			get
			{
				return m_Characters;
			}
		}

		/// <summary>
		/// Gets or sets the shape of the individual segments.
		/// </summary>
		/// <value>The shape of the control's segments.</value>
		[Category("Appearance")]
		[Description("The shape of individual segments")]
		[DefaultValue(SegmentShapes.Square)]
		public SegmentShapes SegmentShape
		{
			get
			{
				return m_SegmentShape;
			}
			set
			{
				m_SegmentShape = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the display text.
		/// </summary>
		/// <value>The text to display on the control.</value>
		[Category("Content")]
		[Description("Text displayed in the control")]
		[DefaultValue("AaBbCc123")]
		public string DisplayText
		{
			get
			{
				return m_DisplayText;
			}
			set
			{
				// A null value throws when SetDisplayText reads its Length.
				m_DisplayText = value;
				DisplayTextInternal = m_DisplayText; // To reset any padding
				// SetCharacters invalidates each changed character itself. The flag stops
				// OnCharacterChanged from invalidating the same region again.
				DisplayTextBeingSet = true;
				SetCharacters();
				DisplayTextBeingSet = false;
			}
		}

		/// <summary>
		/// Gets or sets the color of unlit segments.
		/// </summary>
		/// <value>The color to apply to the control's unlit segments.</value>
		[Category("Appearance")]
		[Description("Color of unlit segments")]
		public Color UnlitSegmentColor
		{
			get
			{
				return m_UnlitSegmentColor;
			}
			set
			{
				if (!SettingColorScheme)
				{
					m_ColorScheme = ColorSchemes.None;
				}
				m_UnlitSegmentColor = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets a value specifying the licence key.
		/// </summary>
		/// <value>
		/// The code that enables the product to function with all features unlocked.
		/// </value>
		[Category("Behavior")]
		[Description("Enter the key supplied when control is purchased to enable full functionality")]
		public string LicenceKey
		{
			get
			{
				// The key may be read or set by the designer before Load runs, so the licence
				// object is created on first use.
				if (Licence == null)
				{
					Licence = new Licensing(10, "MultiSegmentDisplay", DesignMode);
				}
				return Licence.LicenceKey;
			}
			set
			{
				if (Licence == null)
				{
					Licence = new Licensing(10, "MultiSegmentDisplay", DesignMode);
				}
				Licence.DesignMode = DesignMode;
				Licence.LicenceKey = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets a value specifying whether or not this control is licensed.
		/// </summary>
		/// <value>
		/// <see langword="true"/> if the control is licensed; otherwise, <see langword="false"/>.
		/// </value>
		[Category("Behavior")]
		[Description("Indicates whether this control is licensed")]
		public bool Licensed
		{
			get
			{
				return Licence.Licensed;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Populates the collection of <see cref="Character"/>'s so that it matches the number of characters required.
		/// </summary>
		private void PopulateCharacters()
		{
			// Count is compared with a float here, which is exact for whole character counts.
			if (m_Characters.Count == m_NumberOfCharacters)
			{
				// Already the correct number of characters
				return;
			}
			if (m_Characters.Count < m_NumberOfCharacters)
			{
				while (m_Characters.Count < m_NumberOfCharacters)
				{
					m_Characters.Add(new Character());
				}
			}
			else if (m_Characters.Count > m_NumberOfCharacters)
			{
				while (m_Characters.Count > m_NumberOfCharacters)
				{
					// Characters are removed from the end, so the leading characters keep their
					// values.
					m_Characters.RemoveAt(m_Characters.Count - 1);
				}
			}

		}

		/// <summary>
		/// Sets the bounds of the control to the specified size and location.
		/// </summary>
		/// <param name="x">The new <see cref="Control.Left"/> property value of the control.</param>
		/// <param name="y">The new <see cref="Control.Top"/> property value of the control.</param>
		/// <param name="width">The new <see cref="Control.Width"/> property value of the control.</param>
		/// <param name="height">The new <see cref="Control.Height"/> property value of the control.</param>
		/// <param name="specified">A bitwise combination of the BoundsSpecified values.</param>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			// Outside internal resizing the height is pinned to FixedHeight. Only the width can be
			// chosen from outside, and the height always follows from it.
			if (!ResizingInternally)
			{
				base.SetBoundsCore(x, y, width, FixedHeight, specified);
			}
			else
			{
				// Because of rounding errors in SetSegmentSize(), setting the width and height to 
				// that calculated can result in an uneven distribution of slack between character widths
				base.SetBoundsCore(x, y, width, height, specified);
			}
		}

		/// <summary>
		/// Applies the current DisplayText string to the collection of <see cref="Character"/>'s, triggering an invalidate event for characters whose displayed value changes.
		/// </summary>
		private void SetCharacters()
		{
			// Padding must run first. The loop below reads one text position per character, so
			// DisplayTextInternal must be at least NumberOfCharacters long. Characters beyond that
			// count are not shown.
			SetDisplayText();
			for (int CharacterIndex = 0; CharacterIndex < m_NumberOfCharacters; CharacterIndex++)
			{
				// Only characters whose value changes are repainted.
				if (m_Characters[CharacterIndex].Value != DisplayTextInternal[CharacterIndex])
				{
					m_Characters[CharacterIndex].Value = DisplayTextInternal[CharacterIndex];
					// This rectangle matches the paint layout: the border, then the leading
					// segment-size margin, then CharacterWidth per character.
					Rectangle R = new Rectangle((int) (BorderWidth + m_SegmentSize + CharacterWidth * CharacterIndex), 0, (int) CharacterWidth, this.Height);
					Invalidate(R);
				}
			}
		}

		/// <summary>
		/// Sets the display text internally, padding with spaces if the number of characters in the control exceeds the length of the text.
		/// </summary>
		private void SetDisplayText()
		{
			// Only text shorter than the display is padded. That is why callers reset
			// DisplayTextInternal from m_DisplayText before calling, so padding from an earlier
			// alignment is not kept.
			if (DisplayTextInternal.Length < m_NumberOfCharacters)
			{
				if (m_Alignment == Alignments.Left)
				{
					DisplayTextInternal = DisplayTextInternal.PadRight(NumberOfCharacters, ' ');
				}
				else if (m_Alignment == Alignments.Right)
				{
					DisplayTextInternal = DisplayTextInternal.PadLeft(NumberOfCharacters, ' ');
				}
			}
		}

		/// <summary>
		/// Sets the size of the <see cref="Character"/> segments based on the width of the control.
		/// </summary>
		private void SetSegmentSize()
		{
			int OuterWidth = this.ClientRectangle.Width - BorderWidth * 2;
			// Each character is 38 units wide: 7 segment columns of 4 units, 6 gaps of 1 unit and
			// a trailing 4-unit gap. A 4-unit margin comes before the first character. For
			// example, width 346 with a single border gives OuterWidth 344 and 9 characters need
			// 346 units, so one unit is about 0.994 px and CharacterWidth about 37.78 px.
			CharacterWidth = (OuterWidth / (38F * m_NumberOfCharacters + 4F)) * (38F * m_NumberOfCharacters);
			CharacterWidth = CharacterWidth / m_NumberOfCharacters;
			float Unit = CharacterWidth / 38F;
			m_SegmentSize = Unit * 4F;
			m_SegmentSpacing = Unit;
			// The 9 segment rows plus the top and bottom margins make 11 segment heights, with 8
			// gaps between rows. Continuing the example, 11 * 3.977 + 8 * 0.994 + 2 is about 53.7,
			// which truncates to 53.
			FixedHeight = (int) (m_SegmentSize * 11 + m_SegmentSpacing * 8 + BorderWidth * 2);
			// The flag makes SetBoundsCore accept this height. It also stops the Resize and
			// SizeChanged handlers from calling back into this method.
			ResizingInternally = true;
			this.Height = FixedHeight;
			ResizingInternally = false;
		}

		/// <summary>
		/// Shows the purchase message if the control is not licensed.
		/// </summary>
		private void SetLicensedFunctionality(bool licensed)
		{
			if (Licence.Licensed)
			{
				return;
			}

			ShowPurchaseMessage();
		}

		/// <summary>
		/// Shows a dialog which indicates that this is a product that can be purchased.
		/// </summary>
		private void ShowPurchaseMessage()
		{
			UnlicensedDialog UD = new UnlicensedDialog("MultiSegmentDisplay", "Multi Segment Display", "19.95", "9.95", "14.95");
			UD.ShowDialog();
		}
		#endregion

		#region Event Processing

		/// <summary>
		/// Triggers the <see cref="Control.Invalidate()"/> method for the character whose value has changed.
		/// </summary>
		/// <param name="index">The index value of the <see cref="Character"/> within the <see cref="CharacterCollection"/></param>
		private void OnCharacterChanged(int index)
		{
			// Characters changed from outside DisplayText are repainted one at a time. The
			// rectangle uses the same layout as SetCharacters.
			if (!DisplayTextBeingSet)
			{
				Rectangle R = new Rectangle((int) (BorderWidth + m_SegmentSize + CharacterWidth * index), 0, (int) CharacterWidth, this.Height);
				this.Invalidate(R);
			}
		}

		/// <summary>
		/// Handles the <see cref="Control.Paint"/> event, by drawing the control.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MultiSegmentDisplay_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics G = e.Graphics;
			G.SmoothingMode = SmoothingMode.HighQuality;
			float Y = m_SegmentSize + BorderWidth;
			float X = m_SegmentSize + BorderWidth;
			float YAtStartOfLine;
			Brush B = new SolidBrush(ForeColor);
			SolidBrush USB = new SolidBrush(m_UnlitSegmentColor);
			G.Clear(BackColor);
			if (m_BackgroundImage != null)
			{
				switch (BackgroundImageLayout)
				{
					case ImageLayout.Tile:
						TextureBrush TB = new TextureBrush(m_BackgroundImage);
						G.FillRectangle(TB, ClientRectangle);
						TB.Dispose();
						break;
					case ImageLayout.None:
						G.DrawImage(m_BackgroundImage, 0, 0, m_BackgroundImage.Width, m_BackgroundImage.Height);
						break;
					case ImageLayout.Stretch:
						G.DrawImage(m_BackgroundImage, 0, 0, this.Width, this.Height);
						break;
					case ImageLayout.Center:
						G.DrawImage(m_BackgroundImage, (this.Width / 2) - (m_BackgroundImage.Width / 2), (this.Height / 2) - (m_BackgroundImage.Height / 2), m_BackgroundImage.Width, m_BackgroundImage.Height);
						break;
					case ImageLayout.Zoom:
						float ZoomWidth = 0;
						float ZoomHeight = 0;
						int ZoomX = 0;
						int ZoomY = 0;
						// The aspect ratio is height divided by width. A smaller value means the
						// image is relatively wider than the control, so it is fitted to the width
						// and centred vertically. Otherwise it is fitted to the height and centred
						// horizontally. For example, a 200x100 image (0.5) on a 346x53 control
						// (about 0.153) is drawn 106x53 at X 120.
						float ImageAspect = (float) m_BackgroundImage.Height / m_BackgroundImage.Width;
						float ControlAspect = (float)this.Height / this.Width;
						if (ImageAspect < ControlAspect)
						{
							ZoomWidth = Width;
							ZoomHeight = ZoomWidth * ImageAspect;
							ZoomX = 0;
							ZoomY = (int) (Height / 2 - ZoomHeight / 2);
						}
						else
						{
							ZoomHeight = Height;
							ZoomWidth = ZoomHeight / ImageAspect;
							ZoomX =(int) (Width / 2 - ZoomWidth / 2);
							ZoomY = 0;
						}
						G.DrawImage(m_BackgroundImage, ZoomX, ZoomY, ZoomWidth, ZoomHeight);
						break;
				}


			}
			else
			{
				GraphicsPath Path = new GraphicsPath();
				Path.AddRectangle(ClientRectangle);
				// The brush shades from BackColor at CenterPoint out to m_BackShadingColor at the
				// edges of the client rectangle.
				PathGradientBrush B1 = new PathGradientBrush(Path);
				B1.CenterColor = BackColor;
				B1.SurroundColors = new Color[] {m_BackShadingColor};

				if (m_BackShadingOrigin == BackShadingOrigins.TopLeft)
				{
					B1.CenterPoint = new PointF(0, 0);
				}
				else if (m_BackShadingOrigin == BackShadingOrigins.TopRight)
				{
					B1.CenterPoint = new PointF(this.Width, 0);
				}
				else if (m_BackShadingOrigin == BackShadingOrigins.BottomRight)
				{
					B1.CenterPoint = new PointF(this.Width, this.Height);
				}
				else if (m_BackShadingOrigin == BackShadingOrigins.BottomLeft)
				{
					B1.CenterPoint = new PointF(0, this.Height);
				}

				// Corner origins and edge origins are tested in separate chains. Any one origin
				// value matches at most one branch.
				if (m_BackShadingOrigin == BackShadingOrigins.Left)
				{
					B1.CenterPoint = new PointF(0, this.Height / 2);
				}
				else if (m_BackShadingOrigin == BackShadingOrigins.Right)
				{
					B1.CenterPoint = new PointF(this.Width, this.Height / 2);
				}
				else if (m_BackShadingOrigin == BackShadingOrigins.Top)
				{
					B1.CenterPoint = new PointF(this.Width / 2, 0);
				}
				else if (m_BackShadingOrigin == BackShadingOrigins.Bottom)
				{
					B1.CenterPoint = new PointF(this.Width / 2, this.Height);
				}
				G.FillRectangle(B1, ClientRectangle);
				B1.Dispose();
				Path.Dispose();
			}
			// Pattern is indexed [row, column] over 9 rows and 7 columns, and a value of 1 means
			// lit. Columns are drawn left to right, and each column is drawn top to bottom.
			foreach (Character C in m_Characters)
			{
				for (int SegmentColumn = 0; SegmentColumn <= 6; SegmentColumn ++)
				{
					YAtStartOfLine = Y;
					for (int SegmentRow = 0; SegmentRow < 9; SegmentRow++)
					{
						if (m_SegmentShape == SegmentShapes.Square)
						{
							if (C.Pattern[SegmentRow, SegmentColumn] == 1)
							{	// Segment is on
								G.FillRectangle(B, X, Y, m_SegmentSize, m_SegmentSize);
							}
							else
							{	// Segment is off
								G.FillRectangle(USB, X, Y, m_SegmentSize, m_SegmentSize);
							}
						}
						else // Round
						{
							if (C.Pattern[SegmentRow, SegmentColumn] == 1)
							{	// Segment is on
								G.FillEllipse(B, X, Y, m_SegmentSize, m_SegmentSize);
							}
							else
							{	// Segment is off
								G.FillEllipse(USB, X, Y, m_SegmentSize, m_SegmentSize);
							}

						}
						Y += m_SegmentSize + m_SegmentSpacing;
					}
					// Y returns to the top for the next column.
					Y = YAtStartOfLine;
					X = X + m_SegmentSize;
					// No gap follows the last column. The extra segment width added after the loop
					// separates this character from the next.
					if (SegmentColumn < 6)
					{
						X = X + m_SegmentSpacing;
					}
				}
				X = X + m_SegmentSize;
			}
			// Smoothing is turned off so the one-pixel border lines are drawn sharply over the
			// segments.
			G.SmoothingMode = SmoothingMode.Default;
			if (m_BorderStyle == BorderStyle.FixedSingle)
			{
                Pen P = new Pen (Color.Black, 1);
				P.Color = System.Drawing.SystemColors.WindowFrame;
				P.Width = 1;
				G.DrawLine(P, 0, 0, this.Width, 0);
				G.DrawLine(P, 0, 0, 0, this.Height);
				G.DrawLine(P, this.Width - 1, 0, this.Width - 1, this.Height);
				G.DrawLine(P, 0, this.Height - 1, this.Width, this.Height - 1);
				P.Dispose();
			}
			else if (m_BorderStyle == BorderStyle.Fixed3D)
			{
				Pen P = new Pen (Color.Black, 1);
				P.Color = System.Drawing.SystemColors.ControlDark;
				P.Width = 1;
				G.DrawLine(P, 0, 0, this.Width, 0);
				G.DrawLine(P, 0, 0, 0, this.Height);
				P.Color = System.Drawing.SystemColors.WindowFrame;
				G.DrawLine(P, 1, 1, this.Width, 1);
				G.DrawLine(P, 1, 1, 1, this.Height);
				P.Color = System.Drawing.SystemColors.ControlLight;
				G.DrawLine(P, this.Width - 2, 1, this.Width - 2, this.Height);
				G.DrawLine(P, 1, this.Height - 2, this.Width, this.Height - 2);
				P.Color = System.Drawing.SystemColors.ControlLightLight;
				G.DrawLine(P, 0, this.Height - 1, this.Width, this.Height - 1);
				G.DrawLine(P, this.Width - 1, 0, this.Width - 1, this.Height);
				P.Dispose();
			}
			if (!Licence.Licensed)
			{
				StringFormat SF = new StringFormat();
				SF.Alignment = StringAlignment.Center;
				SF.LineAlignment = StringAlignment.Center;
				// The text size scales with the width; for example, 346 / 16 gives 21 by integer
				// division.
				Font Font = new Font("Microsoft Sans Serif", (this.Width / 16));
				Brush FontBrush;
				// Black or white text is chosen for contrast with the background brightness.
				if (BackColor.GetBrightness() > 0.5)
				{
					FontBrush =  Brushes.Black;
				}
				else
				{
					FontBrush = Brushes.White;
				}
				e.Graphics.DrawString("UNLICENSED", Font, FontBrush, ClientRectangle, SF);
				Font.Dispose();
			}
			B.Dispose();
			USB.Dispose();
		}

		/// <summary>
		/// Handles the control's Resize event, setting the size of the character segments to fit into the new size of the control.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MultiSegmentDisplay_Resize(object sender, System.EventArgs e)
		{
			// Resizes made by SetSegmentSize or NumberOfCharacters are skipped here, so segment
			// sizes are only recalculated when the width is changed from outside.
			if (!ResizingInternally)
			{
				SetSegmentSize();
				Invalidate();
			}
		}

		/// <summary>
		/// Handles the control's SizeChanged event, setting the size of the character segments to fit into the new size of the control.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MultiSegmentDisplay_SizeChanged(object sender, System.EventArgs e)
		{
			if (!ResizingInternally)
			{
				SetSegmentSize();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Handles the control's Load event, checking for a valid licence if none has been provided.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MultiSegmentDisplay_Load(object sender, System.EventArgs e)
		{
			if (Licence == null)
			{
				Licence = new Licensing(10, "MultiSegmentDisplay", this.DesignMode);
			}
			// This shows the purchase dialog whenever the licence is not valid, including at
			// design time.
			SetLicensedFunctionality(Licence.Licensed);
		}
		#endregion

	}
}
