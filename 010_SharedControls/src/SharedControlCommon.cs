using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SharedControls {
	/// <summary>
	/// Utilities for common functions regarding shared controls.
	/// </summary>
	/// <remarks>
	/// Utilities for common functions regarding shared controls.
	/// </remarks>
	public static class SharedControlCommon {
		/// <summary>
		/// Retrieves the name of the current visual style theme.
		/// </summary>
		/// <param name="pThemeName">The class name of this theme.</param>
		/// <param name="pThemeNameLen">Buffer size of pThemeName.</param>
		/// <param name="pColorName">Friendly (translated) name for the hff file the manifest references for colors.
		/// Only set on themed systems.</param>
		/// <param name="pColorNameLen">Buffer size of pColorName.</param>
		/// <param name="pSizeName">Friendly (translated) name for the hff file the manifest references for size.
		/// Only set on themed systems.</param>
		/// <param name="pSizeNameLen">Buffer size of pSizeName.</param>
		/// <returns>Negative value on error, otherwise 0.</returns>
		[DllImport("uxtheme", ExactSpelling=true, CharSet=CharSet.Unicode)]
		static extern int GetCurrentThemeName(
			System.Text.StringBuilder pThemeName, int pThemeNameLen,
			System.Text.StringBuilder pColorName, int pColorNameLen,
			System.Text.StringBuilder pSizeName, int pSizeNameLen
			);

		/// <summary>
		/// Beeps as an error sound.
		/// </summary>
		public static void ErrorBeep() {
			// The system's default beep (MessageBeep 0 on Windows), played by .NET so that it also runs under Mono.
			System.Media.SystemSounds.Beep.Play();
		}

		/// <summary>
		/// Recursively clear all controls on this control.
		/// </summary>
		/// <param name="ctrl">Parent control.</param>
		public static void SuperClear(Control ctrl) {
			// Children are cleared before their own parent, depth first. The controls are removed
			// but not disposed.
			foreach (Control c in ctrl.Controls) {
				SuperClear(c);
			}
			ctrl.Controls.Clear();
		}

		/// <summary>
		/// Gets the current tab background color.
		/// </summary>
		/// <returns>The current tab background color.</returns>
		public static Color GetTabBackgroundColor() {
			// The theme API is called only on the NT platform family. Any other platform falls
			// back to the default color.
			if (Environment.OSVersion.Platform == PlatformID.Win32NT) {
				// Check theme name.
				StringBuilder hThemeName = new StringBuilder(256);
				StringBuilder hColorName = new StringBuilder(256);
				StringBuilder hSizeName = new StringBuilder(256);
				// A return of 0 means a visual style is active, so tab pages use the window color.
				// An error or an unthemed system uses the classic control color.
				int result = GetCurrentThemeName(hThemeName, 256, hColorName, 256, hSizeName, 256);
				if (result == 0) {
					return SystemColors.Window;
				} else {
					return Control.DefaultBackColor;
				}
			} else {
				// Back up to DefaultBackColor on every other platform.
				return Control.DefaultBackColor;
			}
		}
	}
}
