/*
 * Adapts a WeifenLuo dock alignment and split proportion to the workbench IPartLayout contract;
 * alignment stays at its Right initializer and proportion starts at 0.5 but is settable.
 */
using System;
using WeifenLuo.WinFormsUI.Docking;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration {
	internal class DockContentLayout: IPartLayout {
		private DockAlignment m_Alignment = DockAlignment.Right;
		private double m_Proportion = 0.5;

		public DockContentLayout() {}

		public DockAlignment Alignment {
			get { return m_Alignment; }
		}

		Alignment IPartLayout.Alignment {
			get {
				// Unmatched values fall back to Right, matching the field default.
				switch(m_Alignment) {
					case DockAlignment.Right:
						return Workbench.Alignment.Right;
					case DockAlignment.Left:
						return Workbench.Alignment.Left;
					case DockAlignment.Top:
						return Workbench.Alignment.Top;
					case DockAlignment.Bottom:
						return Workbench.Alignment.Bottom;
					default:
						return Workbench.Alignment.Right;
				}
			}
		}

		public double Proportion {
			get { return m_Proportion; }
			set { m_Proportion = value; }
		}

		double IPartLayout.Proportion {
			get { return Proportion; }
		}

		Direction IPartLayout.Direction {
			// Reading Direction through the interface throws NotSupportedException, so callers
			// must not query it.
			get { throw new NotSupportedException(); }
		}

	}
}
