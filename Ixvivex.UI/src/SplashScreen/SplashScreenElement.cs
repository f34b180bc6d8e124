/*
 * Base for splash screen elements; protected fields hold location and visibility for subclass
 * property overrides.
 */
using System.Drawing;

namespace Ixvivex.UI.SplashScreen
{
	public abstract class SplashScreenElement
	{
		protected Point m_Location;
		protected bool m_Visible;

	    protected SplashScreenElement()
		{
		}
		public abstract Point Location { get; set; }
		public abstract bool Visible { get; set; }
	}
}
