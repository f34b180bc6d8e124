/*
 * Image element of a splash screen: an image with transparency and fill flags, its location and
 * visibility kept in base fields; Visible starts false.
 */
using System.Drawing;

namespace Ixvivex.UI.SplashScreen
{
	public class SplashScreenImageElement : SplashScreenElement
	{
		public bool TransparentMode { get; set; }
		public Image Resource { get; set; }
		public bool Fill { get; set; }
		public override Point Location
		{
			get { return m_Location; }
			set { m_Location = value; }
		}
		public override bool Visible
		{
			get { return m_Visible; }
			set { m_Visible = value; }
		}

	    public SplashScreenImageElement()
		{
		}
	}
}
