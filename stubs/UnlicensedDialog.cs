// Stand-in for the maker's purchase dialog, which is not to be had here. It only says that the product
// is not licensed, shows the prices it is given and closes with its OK button.
using System.Drawing;
using System.Windows.Forms;

namespace Prinelix.MultiSegmentDisplay
{
	/// <summary>
	/// Stand-in for the dialog which indicates that a product is not licensed and can be purchased.
	/// </summary>
	public class UnlicensedDialog : Form
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UnlicensedDialog"/> class.
		/// </summary>
		/// <param name="productName">The name of the product.</param>
		/// <param name="displayName">The name of the product as it is shown.</param>
		/// <param name="firstPrice">The first price of the product.</param>
		/// <param name="secondPrice">The second price of the product.</param>
		/// <param name="thirdPrice">The third price of the product.</param>
		public UnlicensedDialog(string productName, string displayName, string firstPrice, string secondPrice, string thirdPrice)
		{
			Label Message = new Label();
			Message.Text = displayName + " is not licensed.\nPrices: " + firstPrice + ", " + secondPrice + ", " + thirdPrice;
			Message.TextAlign = ContentAlignment.MiddleCenter;
			Message.Dock = DockStyle.Fill;
			Button OKButton = new Button();
			OKButton.Text = "OK";
			OKButton.DialogResult = DialogResult.OK;
			OKButton.Dock = DockStyle.Bottom;
			this.Text = displayName;
			this.ClientSize = new Size(320, 120);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Controls.Add(Message);
			this.Controls.Add(OKButton);
			this.AcceptButton = OKButton;
		}
	}
}
