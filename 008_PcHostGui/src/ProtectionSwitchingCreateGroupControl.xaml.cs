/*
 * Lets the user create a protection switching group. Three radio buttons pick the type, and two
 * combo boxes that share one session list pick the sessions. The OK and Cancel handlers only raise
 * events, and the host reads the choices through the properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.CodeDom.Compiler;
using System.Windows;
using System.Linq;

namespace PcHostGui
{
	public partial class ProtectionSwitchingCreateGroupControl
	{
		private class SessionEntry
		{
			public Session Session { get; private set; }
			public SessionEntry(Session session)
			{
				Session = session;
			}
			/// <summary>
			/// Gives each combo entry the connection's name or description as its display text.
			/// </summary>
			public override string ToString()
			{
				return Session.ConnectionInfo.GetNameOrDescription();
			}
		}

		public ProtectionSwitchingType ProtectionSwitchingType
		{
			get
			{
				if (radioTypeA.IsChecked == true)
					return ProtectionSwitchingType.GponTypeA;
				if (radioTypeB.IsChecked == true)
					return ProtectionSwitchingType.GponTypeB;
				if (radioTypeC.IsChecked == true)
					return ProtectionSwitchingType.GponTypeC;
				// Thrown when none of the three radio buttons is checked.
				throw new NotSupportedException();
			}
		}
		public Session SessionA
		{
			// Expects an item to be selected in comboSessionA; with no selection the cast yields
			// null and reading Session fails.
			get { return ((SessionEntry)comboSessionA.SelectedValue).Session; }
		}
		public Session SessionB
		{
			get
			{
				// Returns null when the second combo is hidden or has no selection.
				if (comboSessionB.IsVisible && comboSessionB.SelectedIndex >= 0)
					return ((SessionEntry)comboSessionB.SelectedValue).Session;
				return null;
			}
		}

		private ObservableCollection<SessionEntry> sessions;

		public event EventHandler OKClicked;
		public event EventHandler CancelClicked;

		public ProtectionSwitchingCreateGroupControl(IEnumerable<Session> sessions)
		{
			this.sessions = new ObservableCollection<SessionEntry>(
				from s in sessions
				select new SessionEntry(s)
				);

			// The combo boxes exist only after this call, so their ItemsSource must be assigned
			// afterwards.
			InitializeComponent();

			this.comboSessionA.ItemsSource = this.sessions;
			this.comboSessionB.ItemsSource = this.sessions;

			// With two or more sessions the combos get different defaults (0 and 1), a single
			// session is preselected in both, and an empty list leaves both unselected.
			if (this.sessions.Count > 1)
			{
				this.comboSessionA.SelectedIndex = 0;
				this.comboSessionB.SelectedIndex = 1;
			}
			else if (this.sessions.Count > 0)
			{
				this.comboSessionA.SelectedIndex = 0;
				this.comboSessionB.SelectedIndex = 0;
			}
		}

		protected virtual void OnOKClicked(EventArgs e)
		{
			if (OKClicked != null)
				OKClicked(this, e);
		}
		protected virtual void OnCancelClicked(EventArgs e)
		{
			if (CancelClicked != null)
				CancelClicked(this, e);
		}

		private void OKClick(object sender, RoutedEventArgs e)
		{
			OnOKClicked(EventArgs.Empty);
		}
		private void CancelClick(object sender, RoutedEventArgs e)
		{
			OnCancelClicked(EventArgs.Empty);
		}
	}
}
