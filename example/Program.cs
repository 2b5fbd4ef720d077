using System;
using System.Windows.Forms;
using Prinelix.MultiSegmentDisplay;

namespace Example
{
	/// <summary>
	/// Shows a form holding one <see cref="MultiSegmentDisplay"/>.
	/// </summary>
	public class Program
	{
		/// <summary>
		/// Shows the text given as the first argument in full, or the control's own default text when there is none.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			Form ExampleForm = new Form();
			ExampleForm.Text = "Multi Segment Display";
			MultiSegmentDisplay Display = new MultiSegmentDisplay();
			if (args.Length > 0)
			{
				// Set before the text so that the whole argument fits, instead of being cut to the
				// default nine characters.
				Display.NumberOfCharacters = args[0].Length;
				Display.DisplayText = args[0];
			}
			ExampleForm.Controls.Add(Display);
			ExampleForm.ClientSize = Display.Size;
			Application.Run(ExampleForm);
		}
	}
}
