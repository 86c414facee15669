/*
 * Shows the remaining trial time and, once no songs are left, a limit-reached notice.
 */
using System.Windows;

namespace Tagman.Controls
{
	/// <summary>
	/// Interaction logic for TestVersionControl.xaml
	/// </summary>
	public partial class TestVersionControl
	{
		public TestVersionControl(double daysLeft, int songsLeft)
		{
			InitializeComponent();

			if (daysLeft <= 0)
			{
				TimeTextBlock.Text = C.L.TimeLimitReached;
			}
			else if (daysLeft < 1)
			{
				TimeTextBlock.Text = C.L.LastDay;
			}
			else
			{
				// Fractional days are truncated, so 2.7 days left shows as 2. Values above 0 and
				// below 1 show the last-day text instead.
				TimeTextBlock.Text = string.Format(C.L.TimeLimit, (int)daysLeft);
			}

			if (songsLeft <= 0)
			{
				LimitReachedTextBlock.Visibility = Visibility.Visible;
			}
		}
	}
}
