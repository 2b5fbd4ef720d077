// Stand-in for the maker's licensing component, which is not to be had here. It keeps the key it is
// given and accepts none: Licensed is always false, so the control's licence check stays in force.
namespace Prinelix.MultiSegmentDisplay
{
	/// <summary>
	/// Stand-in for the licence check of a product: it accepts no licence key.
	/// </summary>
	public class Licensing
	{
		private string m_LicenceKey;
		private bool m_DesignMode;

		/// <summary>
		/// Initializes a new instance of the <see cref="Licensing"/> class.
		/// </summary>
		/// <param name="productNumber">The number the product is known by.</param>
		/// <param name="productName">The name of the product to check the licence of.</param>
		/// <param name="designMode">Whether the product is being used in a designer.</param>
		public Licensing(int productNumber, string productName, bool designMode)
		{
			m_DesignMode = designMode;
		}

		/// <summary>
		/// Gets or sets the licence key.
		/// </summary>
		/// <value>The key supplied when the product is purchased.</value>
		public string LicenceKey
		{
			get
			{
				return m_LicenceKey;
			}
			set
			{
				m_LicenceKey = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the product is being used in a designer.
		/// </summary>
		/// <value><see langword="true"/> in a designer; otherwise, <see langword="false"/>.</value>
		public bool DesignMode
		{
			get
			{
				return m_DesignMode;
			}
			set
			{
				m_DesignMode = value;
			}
		}

		/// <summary>
		/// Gets a value specifying whether or not the product is licensed.
		/// </summary>
		/// <value>Always <see langword="false"/>: this stand-in accepts no key.</value>
		public bool Licensed
		{
			get
			{
				return false;
			}
		}
	}
}
