/*
 * Runs a wizard over a fixed array of step names, shown in an owner-drawn list. GoToStep changes
 * CurrentStep, sets the buttons, repaints the list, and calls OnCurrentStepChanged, where a
 * subclass installs the step's control. Next on the last step closes the form with
 * DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PcHostGui
{
	/// <summary>
	/// A wizard: the steps are listed on the left, the current step's control fills the rest, and Back/Next
	/// move between steps. A subclass fills each step in OnCurrentStepChanged with InstallControl.
	/// </summary>
	public class FormMultiStep : Form
	{
		readonly string[] steps;
		/// <summary>
		/// SelectionMode None makes the list display-only; the current step is shown by drawing,
		/// not by selection.
		/// </summary>
		readonly ListBox lstSteps = new ListBox { Dock = DockStyle.Left, Width = 150, SelectionMode = SelectionMode.None, IntegralHeight = false };
		readonly Panel pnlContent = new Panel { Dock = DockStyle.Fill, Padding = new Padding(6) };
		protected readonly Button btnBack = new Button { Text = "< &Back" };
		protected readonly Button btnNext = new Button { Text = "&Next >" };
		protected readonly Button btnCancel = new Button { Text = "&Cancel", DialogResult = DialogResult.Cancel };

		public int CurrentStep { get; private set; }

		/// <summary>
		/// With zero steps OnLoad shows nothing. CurrentStep stays -1, which is at least
		/// steps.Length - 1 = -1, so Next closes at once with OK.
		/// </summary>
		protected FormMultiStep() : this(new string[0]) { }

		public FormMultiStep(string[] steps)
		{
			this.steps = steps;
			// Stays -1 until OnLoad moves to step 0.
			CurrentStep = -1;
			ClientSize = new Size(560, 300);
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			lstSteps.Items.AddRange(steps);
			lstSteps.DrawMode = DrawMode.OwnerDrawFixed;
			lstSteps.DrawItem += DrawStep;
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.AddRange(new Control[] { btnCancel, btnNext, btnBack });
			Controls.Add(pnlContent);
			Controls.Add(lstSteps);
			Controls.Add(buttons);
			CancelButton = btnCancel;
			btnBack.Click += (s, e) => GoToStep(CurrentStep - 1);
			btnNext.Click += (s, e) =>
			{
				// With 3 steps, step 2 is the last: the button reads Finish, and clicking it sets
				// OK and closes.
				if (CurrentStep >= steps.Length - 1)
				{
					DialogResult = DialogResult.OK;
					Close();
				}
				else
					GoToStep(CurrentStep + 1);
			};
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (steps.Length > 0)
				GoToStep(0);
		}

		public void GoToStep(int step)
		{
			// Out-of-range steps are ignored, so Back on step 0 has no effect.
			if (step < 0 || step >= steps.Length)
				return;
			CurrentStep = step;
			// Back and Cancel are both disabled on the last step, so only Finish remains there.
			// With 3 steps, Back is enabled only on step 1.
			btnBack.Enabled = step > 0 && step < steps.Length - 1;
			btnNext.Text = step == steps.Length - 1 ? "&Finish" : "&Next >";
			btnCancel.Enabled = step < steps.Length - 1;
			// Repaints the list so the bold current step and the greyed earlier steps follow the
			// new CurrentStep.
			lstSteps.Invalidate();
			OnCurrentStepChanged(step);
		}

		/// <summary>Called when a step becomes current; fills it with InstallControl.</summary>
		protected virtual void OnCurrentStepChanged(int curStep)
		{
		}

		/// <summary>Shows the control as the current step's content, in place of the previous one.</summary>
		protected void InstallControl(Control control)
		{
			// The previous step's control is removed but not disposed.
			pnlContent.Controls.Clear();
			control.Dock = DockStyle.Fill;
			pnlContent.Controls.Add(control);
		}

		void DrawStep(object sender, DrawItemEventArgs e)
		{
			if (e.Index < 0)
				return;
			e.DrawBackground();
			// The current step is drawn bold, earlier steps grey, later steps in the normal
			// colour.
			var font = e.Index == CurrentStep ? new Font(e.Font, FontStyle.Bold) : e.Font;
			TextRenderer.DrawText(e.Graphics, (e.Index + 1) + ". " + steps[e.Index], font, e.Bounds,
				e.Index < CurrentStep ? SystemColors.GrayText : SystemColors.ControlText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
		}
	}
}
