namespace PcHostGui
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using SharedControls.MessageEditor;

    using Ixnedex.Host.MessageFramework;

    using PcHostGui.Templates;
    using PcHostGui.Templates.OLT_Templates;

    /// <summary>
    /// Form for parsing and displaying a single message.
    /// </summary>
    public class MessageParseForm : Form
    {
        #region Fields

        /// <summary>
        /// A base OLT for finding and using the requested OLT Personality.
        /// </summary>
        private OltTemplate baseOlt;

        /// <summary>
        /// The message that will be displayed.
        /// </summary>
        private IMessagePart message;

        /// <summary>
        /// The message header that will be displayed, if it's applicable.
        /// </summary>
        private OltCommunicationLib.MessageHeader header;

        /// <summary>
        /// The bytes of the message that will be displayed.
        /// </summary>
        private byte[] bytes;

        /// <summary>
        /// True if the message was sent, false if it was received.
        /// </summary>
        private bool wasSent;

        /// <summary>
        /// The designer components container.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The editor that displays the message and its bytes.
        /// </summary>
        private MessageEditorWithBytes comboEditor;

        /// <summary>
        /// The re-send button.
        /// </summary>
        private Button btnResend;

        /// <summary>
        /// The close button.
        /// </summary>
        private Button btnClose;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageParseForm"/> class.
        /// </summary>
        /// <param name="baseOlt">The OLT template to base the editor off of.</param>
        /// <param name="message">The message to be edited.</param>
        /// <param name="header">The message header of the message to be edited.</param>
        public MessageParseForm(OltTemplate baseOlt, IMessagePart message, OltCommunicationLib.MessageHeader header)
        {
            // Message path: wasSent is taken from the message type, and the bytes are filled in by
            // Populate from the editor.
            this.baseOlt = baseOlt;
            this.message = message;
            this.header = header;

            // Determine if the message was sent or received.
            this.wasSent = message is IMessageRequest;

            // The controls are created here but get their content only on load.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageParseForm"/> class.
        /// </summary>
        /// <param name="baseOlt">The OLT template to base the editor off of.</param>
        /// <param name="wasSent">True if the message was sent, false if it was received.</param>
        /// <param name="bytes">The bytes of the message to be edited.</param>
        public MessageParseForm(OltTemplate baseOlt, bool wasSent, byte[] bytes)
        {
            // Bytes path: message and header stay null here, which makes Populate decode the bytes
            // and fill them in.
            this.baseOlt = baseOlt;
            this.wasSent = wasSent;
            this.bytes = bytes;

            InitializeComponent();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// On the load event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected override void OnLoad(EventArgs e)
        {
            // The editor is filled on load, after InitializeComponent has created it in either
            // constructor.
            this.Populate();
        }

        /// <summary>
        /// Releases the resources used by the form.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // Nothing here assigns components, so it can be null. Child controls are disposed
            // through the Controls collection by base.Dispose.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Populates the combo editor.
        /// </summary>
        private void Populate()
        {
            this.comboEditor.ReadOnly = true;
            this.comboEditor.MessageManagement = this.baseOlt.Comm.Comm;

            // If the message is null, decode the bytes.
            if (this.message == null)
            {
                // wasSent tells the editor which direction the bytes were sent in. The resend
                // button below needs both this flag and a decoded IMessageRequest.
                this.comboEditor.SetMessageBytes(this.bytes, this.wasSent);

                // Update the message and header objects.
                this.message = this.comboEditor.Message;
                // These are copied back so the resend check sees the decoded message, not null.
                this.header = this.comboEditor.MessageHeader;
            }
            else
            {
                // The bytes are taken back from the editor so that resend has bytes to pass on in
                // both construction paths.
                this.comboEditor.SetMessage(this.message, this.header);

                // Update the bytes.
                this.bytes = this.comboEditor.MessageBytes;
            }

            this.comboEditor.Repopulate();

            // Only enable the resend button if the message was sent.
            this.btnResend.Enabled = this.wasSent && this.message is IMessageRequest;
        }

        /// <summary>
        /// The button re-send click event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void btnResend_Click(object sender, EventArgs e)
        {
            // The new editor gets the raw bytes rather than the message object. Populate has
            // already set them before the button can be clicked.
            RequestEditorImmediateForm form = new RequestEditorImmediateForm(this.baseOlt, this.bytes);
            
            // Show the re-request editor.
            if (this.MdiParent != null)
            {
                // Inside an MDI parent, the editor opens as a non-modal sibling window.
                form.MdiParent = this.MdiParent;
                form.Show();
            }
            else
            {
                // Without an MDI parent, the editor is modal and owned by this form until it
                // closes.
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// The button close click event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Creates and lays out the controls of the form.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MessageParseForm));
            this.comboEditor = new MessageEditorWithBytes();
            this.btnResend = new Button();
            this.btnClose = new Button();
            this.SuspendLayout();

            // comboEditor
            this.comboEditor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.comboEditor.Location = new Point(7, 7);
            this.comboEditor.Name = "comboEditor";
            this.comboEditor.Size = new Size(638, 321);
            this.comboEditor.TabIndex = 0;

            // btnResend
            this.btnResend.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnResend.Location = new Point(451, 334);
            this.btnResend.Name = "btnResend";
            this.btnResend.Size = new Size(94, 23);
            this.btnResend.TabIndex = 1;
            this.btnResend.Text = "Re-Send";
            this.btnResend.UseVisualStyleBackColor = true;
            this.btnResend.Click += new EventHandler(this.btnResend_Click);

            // btnClose
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.Location = new Point(551, 334);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(94, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);

            // MessageParseForm
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(652, 364);
            this.Controls.Add(this.btnResend);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.comboEditor);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MinimumSize = new Size(640, 300);
            this.Name = "MessageParseForm";
            this.Padding = new Padding(4);
            this.Text = "Message Parser";
            this.ResumeLayout(false);
        }

        #endregion Methods
    }
}
