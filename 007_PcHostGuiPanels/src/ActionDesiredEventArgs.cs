/*
 * Event data that carries a delegate, the argument array to pass to it, and a flag saying whether
 * the receiver should run it on the GUI thread. The constructor only stores the three values.
 */
using System;

namespace PcHostGui.Panels
{
	public class ActionDesiredEventArgs : EventArgs
	{
		#region Public Members
		public Delegate Action { get { return mAction; } set { mAction = value; } }
		public object[] Arguments { get { return mArguments; } set { mArguments = value; } }
		public bool PerformOnGuiThread { get { return mPerformOnGuiThread; } set { mPerformOnGuiThread = value; } }
		#endregion Public Members

		#region Private Members
		private Delegate mAction;
		private object[] mArguments;
		private bool mPerformOnGuiThread;
		#endregion Private Members

		#region Constructors
		public ActionDesiredEventArgs(Delegate action, object[] arguments, bool performOnGuiThread)
		{
			Action = action;
			Arguments = arguments;
			PerformOnGuiThread = performOnGuiThread;
		}
		#endregion
	}
}
