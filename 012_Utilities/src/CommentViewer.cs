/*
 * Shows a list of comments as stacked panels, each a title label above a rich text box, with
 * buttons to add, remove, save and reload them. Every panel lives in panComments. Clicking a
 * panel's label or text box selects it: the panel grows and its text box is tinted, and Remove
 * deletes the selected panel. Save writes all panels to fileLocation as a CommentList of
 * TestComment elements. ReadFromXml clears the panels and rebuilds them from that same layout, and
 * fileLocation is set by the second constructor or by LoadNewCommentFile.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Text;

namespace Utilities
{
	/// <summary>
	/// Summary description for CommentViewer.
	/// </summary>
	public class CommentViewer : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button btnAddComment;
		private System.Windows.Forms.Button btnRemoveComment;
		private System.Windows.Forms.Button btnSaveToFile;
		private System.Windows.Forms.Button btnReloadFromFile;
		private System.Windows.Forms.Panel panComments;
		private System.Windows.Forms.Panel panButtons;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The panel that is currently enlarged and highlighted by pan_MouseDown, or null when none
		/// is selected; Remove acts on this panel.
		/// </summary>
		Panel targettedPanel = null;
		/// <summary>
		/// Pixel heights of a panel: an unselected panel is titleHeight + textBoxHeight (16 + 84 =
		/// 100 by default), and a selected panel is selectedHeight.
		/// </summary>
		int titleHeight = 16;
		int textBoxHeight = 84;
		int selectedHeight = 400;
		/// <summary>
		/// Path used by both Save and Reload; the parameterless constructor leaves it null.
		/// </summary>
		private string fileLocation;

		public CommentViewer()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public CommentViewer(string fileLocation)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.fileLocation = fileLocation;
			// Passing false means a load failure here is swallowed silently instead of shown in a
			// message box.
			ReadFromXml(false);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panComments = new System.Windows.Forms.Panel();
			this.panButtons = new System.Windows.Forms.Panel();
			this.btnReloadFromFile = new System.Windows.Forms.Button();
			this.btnSaveToFile = new System.Windows.Forms.Button();
			this.btnRemoveComment = new System.Windows.Forms.Button();
			this.btnAddComment = new System.Windows.Forms.Button();
			this.panButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// panComments
			// 
			this.panComments.AutoScroll = true;
			this.panComments.BackColor = System.Drawing.SystemColors.Control;
			this.panComments.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panComments.ForeColor = System.Drawing.Color.Yellow;
			this.panComments.Location = new System.Drawing.Point(0, 0);
			this.panComments.Name = "panComments";
			this.panComments.Size = new System.Drawing.Size(616, 456);
			this.panComments.TabIndex = 0;
			// 
			// panButtons
			// 
			this.panButtons.BackColor = System.Drawing.SystemColors.Control;
			this.panButtons.Controls.Add(this.btnReloadFromFile);
			this.panButtons.Controls.Add(this.btnSaveToFile);
			this.panButtons.Controls.Add(this.btnRemoveComment);
			this.panButtons.Controls.Add(this.btnAddComment);
			this.panButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panButtons.ForeColor = System.Drawing.Color.Yellow;
			this.panButtons.Location = new System.Drawing.Point(0, 456);
			this.panButtons.Name = "panButtons";
			this.panButtons.Size = new System.Drawing.Size(616, 32);
			this.panButtons.TabIndex = 1;
			// 
			// btnReloadFromFile
			// 
			this.btnReloadFromFile.BackColor = System.Drawing.SystemColors.Control;
			this.btnReloadFromFile.ForeColor = System.Drawing.SystemColors.WindowText;
			this.btnReloadFromFile.Location = new System.Drawing.Point(216, 0);
			this.btnReloadFromFile.Name = "btnReloadFromFile";
			this.btnReloadFromFile.Size = new System.Drawing.Size(72, 32);
			this.btnReloadFromFile.TabIndex = 3;
			this.btnReloadFromFile.Text = "Reload";
			this.btnReloadFromFile.Click += new System.EventHandler(this.btnReloadFromFile_Click);
			// 
			// btnSaveToFile
			// 
			this.btnSaveToFile.ForeColor = System.Drawing.SystemColors.WindowText;
			this.btnSaveToFile.Location = new System.Drawing.Point(144, 0);
			this.btnSaveToFile.Name = "btnSaveToFile";
			this.btnSaveToFile.Size = new System.Drawing.Size(72, 32);
			this.btnSaveToFile.TabIndex = 2;
			this.btnSaveToFile.Text = "Save";
			this.btnSaveToFile.Click += new System.EventHandler(this.btnSaveToFile_Click);
			// 
			// btnRemoveComment
			// 
			this.btnRemoveComment.ForeColor = System.Drawing.SystemColors.WindowText;
			this.btnRemoveComment.Location = new System.Drawing.Point(72, 0);
			this.btnRemoveComment.Name = "btnRemoveComment";
			this.btnRemoveComment.Size = new System.Drawing.Size(72, 32);
			this.btnRemoveComment.TabIndex = 1;
			this.btnRemoveComment.Text = "Remove Comment";
			this.btnRemoveComment.Click += new System.EventHandler(this.btnRemoveComment_Click);
			// 
			// btnAddComment
			// 
			this.btnAddComment.ForeColor = System.Drawing.SystemColors.WindowText;
			this.btnAddComment.Location = new System.Drawing.Point(0, 0);
			this.btnAddComment.Name = "btnAddComment";
			this.btnAddComment.Size = new System.Drawing.Size(72, 32);
			this.btnAddComment.TabIndex = 0;
			this.btnAddComment.Text = "Add Comment";
			this.btnAddComment.Click += new System.EventHandler(this.btnAddComment_Click);
			// 
			// CommentViewer
			// 
			this.Controls.Add(this.panComments);
			this.Controls.Add(this.panButtons);
			this.Name = "CommentViewer";
			this.Size = new System.Drawing.Size(616, 488);
			this.panButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion



		private void btnAddComment_Click(object sender, System.EventArgs e)
		{
			// The title is the current time and date, which is the text GetCommentDate later
			// returns for this comment.
			AddComment(DateTime.Now.ToLongTimeString() + " " + DateTime.Now.ToLongDateString(),
				"Add comment here");
		}

		/// <summary>
		/// Hides or shows only the button bar; the comment panels stay visible either way.
		/// </summary>
		public bool ShowControls
		{
			get
			{
				return this.panButtons.Visible;
			}
			set
			{
				this.panButtons.Visible = value;
			}

		}

		/// <summary>
		/// Comments added through this overload are always editable.
		/// </summary>
		public void AddComment(string title, string text)
		{
			AddComment(title,text,true);
		}


		//Sets the heights of the various components when they are show and highlighted
		public void SetCommentDims(int titleHeight,  int textBoxHeight, int selectedHeight)
		{
			// New values apply to panels created afterwards, and to a panel when pan_MouseDown
			// resizes it; existing panels keep their size until then.
			this.titleHeight = titleHeight;
			this.textBoxHeight = textBoxHeight;
			this.selectedHeight = selectedHeight;
		}

		public void AddComment(string title, string text, bool modifyAllowed)
		{
			System.Windows.Forms.Panel pan = new Panel();
			// Panels dock to the top of panComments, so they stack one below another, and
			// AutoScroll on panComments scrolls when they overflow.
			pan.Height = titleHeight+textBoxHeight;
			pan.BorderStyle = BorderStyle.Fixed3D;
			pan.Dock = DockStyle.Top;

			System.Windows.Forms.Label titleText = new Label();
			titleText.Text = title;
			titleText.Height = titleHeight;
			titleText.BackColor = SystemColors.Control;
			titleText.ForeColor = SystemColors.WindowText;
			titleText.Dock = DockStyle.Top;
			// Both children route clicks to pan_MouseDown, which climbs to their Parent to find
			// the panel.
			titleText.MouseDown +=new MouseEventHandler(pan_MouseDown);
			pan.Controls.Add(titleText);

			System.Windows.Forms.RichTextBox comment = new RichTextBox();
			// When modifyAllowed is false the text cannot be edited, but the panel can still be
			// selected, removed and saved.
			comment.ReadOnly = !modifyAllowed;
			comment.Text = text;
			comment.Height = textBoxHeight;
			comment.BackColor = SystemColors.InactiveCaptionText;
			comment.ForeColor = SystemColors.WindowText;
			comment.BorderStyle = BorderStyle.Fixed3D;
			comment.Dock = DockStyle.Fill;
			comment.MouseDown +=new MouseEventHandler(pan_MouseDown);
			pan.Controls.Add(comment);

			// Moves the label to the end of the z-order so docking places it first and the Fill
			// text box takes only the space left below it.
			titleText.SendToBack();

			this.panComments.Controls.Add(pan);

		}
		
		public class CommentNotFoundException: Exception
		{
			public CommentNotFoundException(string s):base(s){}
		}

		/// <summary>
		/// Comment 0 maps to the last entry of panComments.Controls, which is the first panel
		/// added. For example, with 3 panels, comment 2 reads index 0. Any index at or past the
		/// count throws CommentNotFoundException.
		/// </summary>
		public string GetCommentDate(int comment)
		{
			if (comment >= this.panComments.Controls.Count)
				throw new CommentNotFoundException ("Could not find comment #" +comment);

			Panel pan = this.panComments.Controls[this.panComments.Controls.Count-1 - comment] as Panel;

			//Find the child of this panel with the correct type
			foreach (Control child in pan.Controls)
			{
				if (child is Label)
				{
					return ((Label)child).Text;
				}
			}
			throw new CommentNotFoundException ("Could not find date label");
		}
		/// <summary>
		/// Uses the same index mapping as GetCommentDate but returns the rich text box text.
		/// </summary>
		public string GetComment(int comment)
		{
			if (comment >= this.panComments.Controls.Count)
				throw new CommentNotFoundException ("Could not find comment #" +comment);

			Panel pan = this.panComments.Controls[this.panComments.Controls.Count-1 - comment] as Panel;

			//Find the child of this panel with the correct type
			foreach (Control child in pan.Controls)
			{
				if (child is RichTextBox)
				{
					return ((RichTextBox)child).Text;
				}
			}
			throw new CommentNotFoundException ("Could not find comment rich text box");
		}

		private void pan_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Resets the previously selected panel to normal height and colours before selecting
			// the panel that holds the clicked control.
			if (sender == this.targettedPanel) return;

			if (targettedPanel != null)
			{
				targettedPanel.Height = this.titleHeight+textBoxHeight;
				foreach (object o in targettedPanel.Controls)
				{
					Control b = (Control)o;
					if (b is Label)
					{
						(b as Label).BackColor = SystemColors.Control;
					}
					else if (b is RichTextBox)
					{
						(b as RichTextBox).BackColor = SystemColors.InactiveCaptionText;
					}
				}

			}

			// The sender is a label or text box that AddComment created, so its Parent is the
			// comment panel.
			this.targettedPanel = (Panel)((Control)sender).Parent;

			this.targettedPanel.Height = selectedHeight;

			foreach (object o in targettedPanel.Controls)
			{
				Control b = (Control)o;
				if (b is Label)
				{
					(b as Label).BackColor = SystemColors.Control;
				}
				else if (b is RichTextBox)
				{
					(b as RichTextBox).BackColor = SystemColors.ActiveCaptionText;
				}
			}
		}

		private void btnRemoveComment_Click(object sender, System.EventArgs e)
		{
		
			// Unhooks the click handlers before the panel is dropped from panComments.
			if (targettedPanel != null)
			{
				foreach (object o in targettedPanel.Controls)
				{
					Control b = (Control)o;
					if (b is Label)
					{
						(b as Label).MouseDown-= new MouseEventHandler(pan_MouseDown);
					}
					else if (b is RichTextBox)
					{
						(b as RichTextBox).MouseDown -= new MouseEventHandler(pan_MouseDown);
					}
				}
			}

			this.panComments.Controls.Remove(this.targettedPanel);
			// Clearing the selection means a second Remove click before a new selection acts on
			// null.
			this.targettedPanel = null;
		}

		private void btnSaveToFile_Click(object sender, System.EventArgs e)
		{
			XmlTextWriter outfile = null;
			try
			{
				//This encoding declaration makes it such that it will open
				//in the VS .Net IDE without second-guessing which encoding it's in
				outfile = new XmlTextWriter(fileLocation,Encoding.UTF8);
				// The root element wraps one TestComment per panel, each with Title and Comment
				// children that hold their text in a Value attribute; ReadFromXml expects exactly
				// these names.
				outfile.Formatting = Formatting.Indented;

				outfile.WriteStartElement("CommentList");

				// Panels are written in Controls collection order, and reload appends them in file
				// order.
				foreach (Control c in this.panComments.Controls)
				{
					if (c is Panel)
					{
						// These placeholders are written only if a panel lacks a label or text
						// box.
						string title = "element";
						string comment = "element string";
						foreach (Control child in (c as Panel).Controls)
						{
							if (child is Label)
							{
								title = (child as Label).Text;
							}
							else if (child is RichTextBox)
							{
								comment = (child as RichTextBox).Text;
							}
						}
						outfile.WriteStartElement("TestComment");
						outfile.WriteStartElement("Title");
						outfile.WriteAttributeString("Value",title);
						outfile.WriteEndElement();

						outfile.WriteStartElement("Comment");
						outfile.WriteAttributeString("Value",comment);
						outfile.WriteEndElement();

						outfile.WriteEndElement();

					}
				}

				outfile.WriteEndElement();

			}
			catch (Exception exc)
			{
				// A write failure, such as a null or unwritable path, is shown to the user and not
				// rethrown; Close still runs in finally.
				MessageBox.Show(exc.Message);
			}
			finally
			{
				if (outfile != null)
				{
					outfile.Close();
				}
			}
		}

		private void btnReloadFromFile_Click(object sender, System.EventArgs e)
		{
			// Reload reports errors, unlike the load in the constructor.
			ReadFromXml(true);
		}

		public void LoadNewCommentFile(string fileLocation)
		{
			this.fileLocation = fileLocation;
			ReadFromXml(true);
		}

		private void ReadFromXml(bool reportError)
		{
			// The existing panels are cleared first, so a missing file or a failed read leaves the
			// viewer empty or partly filled.
			this.panComments.Controls.Clear();

			XmlReader infile = null;
			try
			{
				if (File.Exists(fileLocation))
				{
					XmlTextReader textReader = new XmlTextReader(fileLocation);
					// DTDs are ignored and no resolver is set, so reading never fetches external
					// entities.
					textReader.DtdProcessing = DtdProcessing.Ignore;
					textReader.XmlResolver = null;
					infile = textReader;
					string title = "title";
					string comment = "comment";
					while(infile.Read())
					{
						if (infile.NodeType == XmlNodeType.Element) 
						{
							// Wrapper elements carry no data and are skipped.
							if (infile.Name == "TestComment" ||
								infile.Name == "CommentList")
							{
								continue;
							}
							else if (infile.Name == "Title")
							{
								// The title is kept until the next Title element, so a Comment
								// with no preceding Title reuses the last title seen, or "title"
								// if none has been seen.
								title = infile.GetAttribute("Value");
							}
							else if (infile.Name == "Comment")
							{
								comment = infile.GetAttribute("Value");
								// Each Comment element creates one editable panel at once, pairing
								// it with the title last read.
								AddComment(title,comment);
							}
						}

					}
				}
			
			}
			catch (Exception e)
			{
				if (reportError)
					MessageBox.Show(e.Message);
			}
			finally
			{
				if (infile != null)
				{
					infile.Close();
				}

			}
		}

	}
}
