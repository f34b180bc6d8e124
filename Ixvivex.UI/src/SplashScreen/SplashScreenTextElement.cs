/*
 * Text element of a splash screen: text, font and fore color, with location and visibility kept in
 * base fields; Visible starts false.
 */
using System.Drawing;

namespace Ixvivex.UI.SplashScreen
{
	public class SplashScreenTextElement : SplashScreenElement
	{
		public string Text { get; set; }
		public Font Font { get; set; }
		public Color ForeColor { get; set; }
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

	    public SplashScreenTextElement()
		{
		}
	}
}
