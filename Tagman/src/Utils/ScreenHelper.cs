/*
 * Wraps WinForms screens so that callers see only the working area. Each call returns new
 * wrappers, and AllScreens builds its wrappers lazily as it is enumerated.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Tagman.Utils
{
	/// <summary>
	/// A screen's working area, over WinForms' Screen.
	/// </summary>
	internal class ScreenHelper
	{
		private readonly Screen _screen;

		private ScreenHelper(Screen screen)
		{
			_screen = screen;
		}

		public static IEnumerable<ScreenHelper> AllScreens()
		{
			return Screen.AllScreens.Select(s => new ScreenHelper(s));
		}

		public static ScreenHelper Primary
		{
			get { return new ScreenHelper(Screen.PrimaryScreen); }
		}

		public Rectangle WorkingArea
		{
			get { return _screen.WorkingArea; }
		}
	}
}
