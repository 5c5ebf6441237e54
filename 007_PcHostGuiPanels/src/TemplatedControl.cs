/*
 * A WinForms base control for device-template panels. Its virtual members default to having no
 * template and allowing nothing, so each derived panel overrides `Template`, `CanApply`,
 * `CanRevert` and the other hooks. Apply and revert reach the template only when one exists and
 * reports a connection. Panels request work through the `ActionDesired` event instead of running
 * it themselves, and a flag says whether the handler should run it on the GUI thread.
 */
using System;
using System.Windows.Forms;
using PcHostGui.Templates;


namespace PcHostGui.Panels {
	public class TemplatedControl : UserControl {
		public event ActionDesiredEventHandler ActionDesired;

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Here polling is only this flag, set by `StartPolling` and cleared by `StopPolling`;
		/// overrides add any real polling.
		/// </summary>
		private bool _polling = false;
		private StateManager _stateMan = null;

		public TemplatedControl() : base() {
			InitializeComponent();
		}

		protected override void Dispose(bool pDisposing) {
			if (pDisposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(pDisposing);
		}

		private void InitializeComponent() {
			this.SuspendLayout();
			this.ResumeLayout(false);
		}

		public virtual bool CanApply {
			get { return false; }
		}

		public virtual bool CanRevert {
			get { return false; }
		}

		public virtual DeviceTemplate Template {
			get { return null; }
			set {}
		}

		public virtual StateManager StateManager {
			get { return _stateMan; }
			set { _stateMan = value; }
		}

		public bool Polling {
			get { return _polling; }
		}

		public virtual void StartPolling() {
			_polling = true;
		}

		public virtual void StopPolling() {
			_polling = false;
		}

		public virtual bool CanEditTemplate(Template pTemplate) {
			return false;
		}

		public TemplateConnection Comm {
			get {
				// The base `Template` getter always returns null, so `Comm` stays null unless a
				// derived class overrides `Template`.
				if (Template != null) {
					return Template.Comm;
				} else {
					return null;
				}
			}
		}

		/// <summary>
		/// Apply the values on the screen to the physical device.
		/// </summary>
		public virtual void DoApply() {
			// With no template or no connection, nothing happens and no error is raised.
			if (Template != null && Template.IsConnected) {
				((Template) Template).Apply();
			}
		}

		/// <summary>
		/// Revert the values on the screen to values obtained from the physical device.
		/// </summary>
		public virtual void DoRevert() {
			if (Template != null && Template.IsConnected) {
				((Template) Template).Revert();
			}
		}

		public virtual void RevertWidgets() {}

		/// <summary>
		/// Called when the panel can finish construction but when it [possibly] needs to define
		/// sub-panels.
		/// </summary>
		public virtual void FinishConstruction() {}

		protected virtual void PostActionDesired(bool guiThread, Delegate action,
				object[] arguments) {
			// When no handler is subscribed, the request is dropped.
			if (ActionDesired != null) {
				ActionDesired(this, new ActionDesiredEventArgs(action, arguments, guiThread));
			}
		}

		protected virtual void PostActionDesired(bool guiThread, MethodInvoker action) {
			if (ActionDesired != null) {
				// The empty array keeps the event arguments shaped like those from the other
				// overloads.
				ActionDesired(this, new ActionDesiredEventArgs(action, new Object[] {}, guiThread));
			}
		}

		protected virtual void PostActionDesired<T1>(bool guiThread, Action<T1> action,
				T1 arg1) {
			if (ActionDesired != null) {
				ActionDesired(this, new ActionDesiredEventArgs(action, new Object[] {arg1},
						guiThread));
			}
		}

		/// <summary>
		/// Calls from another thread are marshalled to the control's thread and block until done;
		/// on the UI thread the method runs inline.
		/// </summary>
		protected void Invoke(MethodInvoker method) {
			if (InvokeRequired) {
				base.Invoke((Delegate) method);
			} else {
				method();
			}
		}
	}
}
