/*
 * Shows a log of raw device messages, each as a one-line header over a hex dump, coloured by
 * direction and by whether a received message reports an error. The request, response and
 * autonomous entry points all funnel into AddMessage, which unpacks the header with the layout for
 * the message's direction and fills a ListItem. It then checks the item's length, caches its text
 * and hands it to the inner collapsable log; a message whose header can't be unpacked is dropped
 * without a trace. The log's context menu gains one extra item, either opening a parsed view of
 * the first selected message or reporting that it can't be parsed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using OltMessages;
using PcHostGui.Templates.OLT_Templates;
using PcHostGui.Templates;
using OltCommunicationLib;
using Utilities.CollapsableLog;
using Utilities;

namespace PcHostGui
{
    public class MessageLogControl : UserControl
    {
        /// <summary>
        /// One logged message. AddMessage fills the header fields, then must call ParseBytes and
        /// CacheText before adding it, because Header and Body only return the cached text.
        /// </summary>
        class ListItem : ICollapsableLogEntry
        {
            public byte[] Bytes { get; set; }
            public ushort MessageID { get; set; }
			public ushort RetCode { get; set; }
            public ushort Length { get; set; }
            public ushort CorrTag { get; set; }
            public ushort SequenceNum { get; set; }
            public MessageTransactionType ExchangeType { get; set; }
            public OltTemplate BaseOlt { get; set; }
            /// <summary>
            /// GetTimeString multiplies this by 10 to get TimeSpan ticks of 100 ns, so the value is
            /// taken as microseconds.
            /// </summary>
            public long Timestamp { get; set; }

			/// <summary>
			/// Null when the bytes passed both checks in ParseBytes; otherwise it replaces the
			/// return-code name in the header and makes GetRetCodeError report an error.
			/// </summary>
			private string parsingError;

			public void ParseBytes()
			{
				this.parsingError = null;

				MessageHeader messageHeader = null;
				try
				{
					// Transmitted and received headers use different layouts, so the unpack must
					// match the direction; any exception here is reported as too short, whatever
					// its cause.
					messageHeader = ExchangeType == MessageTransactionType.Transmit
						? MessageHeader.UnpackTx(Bytes)
						: MessageHeader.UnpackRx(Bytes);
				}
				catch
				{
					this.parsingError = "Message Too Short";
					return;
				}

				// The length declared in the header, header included, must equal the number of
				// bytes actually logged, neither more nor less.
				if (messageHeader.GetMessageLengthWithHeader() != this.Bytes.Length)
				{
					this.parsingError = "Incorrect Message Length";
					return;
				}
			}

			public string GetRetCodeString()
			{
				if (this.parsingError != null)
				{
					return this.parsingError;
				}
				// RetCode stays 0 when the header carries no return code, so 0 is what gets named
				// then.
				return PcHostGuiCommon.GetReturnCodeName((ReturnCodes)RetCode);
			}

			public bool GetRetCodeError()
			{
				if (this.parsingError != null)
				{
					return true;
				}
				// A throwaway header is built only to reuse its IsReturnCodeValid check on the
				// stored code.
				var header = new MessageHeader
				{
					ReturnCode = (ReturnCodes)RetCode
				};
				return !header.IsReturnCodeValid;
			}

			private string cachedHeader = "";
			private List<string> cachedBodyLines = new List<string>();

			public void CacheText()
			{
				// The header reads Settings.Current.ShowTimestamps at this moment, so changing
				// that setting later leaves entries already logged unchanged.
				this.cachedHeader = GetDisplayHeader();
				this.cachedBodyLines = GetDisplayBodyLines();
			}

			public string GetDisplayHeader()
            {
				string type;
				if (ExchangeType == MessageTransactionType.Transmit)
                {
					type = "Request";
                }
				else if (ExchangeType == MessageTransactionType.Autonomous)
                {
					type = "Autonomous";
                }
                else
                {
					type = "Received";
                }

				string mtype = PcHostGuiCommon.GetHostMessageName(MessageID);
				if (mtype == null)
                {
					mtype = "Unknown Message";
                }
				// For example, a received message with ID 5 and tag 3 reads "Received: <name>
				// <Type 5> Tag 3", with the return code appended below.
				string output = string.Format("{0}: {1} <Type {2}> Tag {3}", type, mtype, MessageID, CorrTag.ToString());

                if (Settings.Current.ShowTimestamps)
                {
					output = String.Format("[{0}] {1}", GetTimeString(this.Timestamp), output);
                }

				// Only Receive entries show a return code; autonomous ones never do.
				if (ExchangeType == MessageTransactionType.Receive)
				{
					output += String.Format(" - {0}", GetRetCodeString());
				}

				return output;
            }
			
			const int MaxBodyLines = 17;

			/// <summary>
			/// Picks the narrowest of 8, 16, 32 and 64 bytes per line that fits in MaxBodyLines
			/// lines. For 200 bytes, 8 per line needs 25 lines and 16 needs 13, so 16 is returned.
			/// Above 1088 bytes, 128 is used and the body may run past 17 lines.
			/// </summary>
			public int GetNumBytesPerLine()
			{
				int lineCt = (Bytes.Length + 7) / 8;
				if (lineCt <= MaxBodyLines)
                {
					return 8;
				}
				lineCt = (Bytes.Length + 15) / 16;
				if (lineCt <= MaxBodyLines)
                {
					return 16;
				}
				lineCt = (Bytes.Length + 31) / 32;
				if (lineCt <= MaxBodyLines)
                {
					return 32;
				}
				lineCt = (Bytes.Length + 63) / 64;
				if (lineCt <= MaxBodyLines)
                {
					return 64;
				}
				
				return 128;
			}

			public List<string> GetDisplayBodyLines()
            {
				List<string> output = new List<string>();
				int bytesPerLine = GetNumBytesPerLine();
				string curLine = "";
				int subNum = 0;
				// Each byte becomes two hex digits; an extra space after every eighth byte in a
				// line splits it into groups of eight, so a full line ends with a trailing space.
				foreach (byte ch in this.Bytes)
                {
					if (curLine != "")
                    {
						curLine += " ";
                    }
					curLine += ch.ToString("X2");
					if (subNum % 8 == 7)
                    {
						curLine += " ";
                    }

					// subNum is the byte's position within the current line and restarts at 0 when
					// the line fills; a partly filled last line is added after the loop.
					if (subNum == bytesPerLine - 1)
                    {
						output.Add(curLine);
						curLine = "";
						subNum = 0;
                    }
                    else
                    {
						subNum++;
                    }
                }
				if (curLine != "")
                {
					output.Add(curLine);
                }

				return output;
            }

            public string Header
            {
                get
                {
                    return cachedHeader;
                }
            }

            public IList<string> Body
            {
                get
                {
                    return cachedBodyLines;
                }
            }

            /// <summary>
            /// Transmit is black and autonomous dark blue. Received messages are dark red when
            /// GetRetCodeError is true, parse errors included, and dark green otherwise.
            /// </summary>
            public Color? ForeColor
            {
                get
                {
                    if (ExchangeType == MessageTransactionType.Transmit)
                    {
                        return Color.Black;
                    }
                    else if (ExchangeType == MessageTransactionType.Autonomous)
                    {
                        return Color.FromArgb(0, 0, 100);
                    }
                    else if (this.GetRetCodeError())
                    {
                        return Color.FromArgb(100, 0, 0);
                    }
                    else
                    {
                        return Color.FromArgb(0, 100, 0);
                    }
                }
            }

            public Color? BackColor
            {
                get
                {
                    return Color.White;
                }
            }

            public Color? HoverForeColor
            {
                get 
                {
                    return this.ForeColor;
                }
            }

            /// <summary>
            /// Checks run in the same order as ForeColor so the hover tint matches the text colour.
            /// </summary>
            public Color? HoverBackColor
            {
                get
                {
                    if (ExchangeType == MessageTransactionType.Transmit)
                    {
                        return Color.FromArgb(240, 240, 236);
                    }
                    else if (ExchangeType == MessageTransactionType.Autonomous)
                    {
                        return Color.FromArgb(240, 240, 252);
                    }
                    else if (this.GetRetCodeError())
                    {
                        return Color.FromArgb(252, 240, 240);
                    }
                    else
                    {
                        return Color.FromArgb(240, 252, 240);
                    }
                }
            }

            public Color? HoverBorderColor
            {
                get 
                {
                    if (ExchangeType == MessageTransactionType.Transmit)
                    {
                        return Color.FromArgb(210, 210, 210);
                    }
                    else if (ExchangeType == MessageTransactionType.Autonomous)
                    {
                        return Color.FromArgb(210, 210, 230);
                    }
                    else if (this.GetRetCodeError())
                    {
                        return Color.FromArgb(230, 210, 210);
                    }
                    else
                    {
                        return Color.FromArgb(210, 230, 210);
                    }
                }
            }

            public Color? SelectedForeColor
            {
                get
                {
                    return this.ForeColor;
                }
            }

            /// <summary>
            /// These match the selection colours InitializeComponent sets on the inner log.
            /// </summary>
            public Color? SelectedBackColor
            {
                get
                {
                    return Color.FromArgb(228, 228, 228);
                }
            }

            public Color? SelectedBorderColor
            {
                get
                {
                    return Color.SlateGray;
                }
            }

            /// <summary>
            /// For 3,723,456,000 microseconds the result is "1h 2m 3.456s". Under a minute only
            /// seconds appear, as in "4.250s". Minutes are shown whenever the total reaches one
            /// minute, so an exact hour gives "1h 0m 0.000s".
            /// </summary>
            private static string GetTimeString(long timestamp)
            {
                TimeSpan time = new TimeSpan(timestamp * 10);
                StringBuilder output = new StringBuilder();
                if (time.TotalHours >= 1)
                {
                    output.AppendFormat("{0}h ", time.Hours);
                }
                if (time.TotalMinutes >= 1)
                {
                    output.AppendFormat("{0}m ", time.Minutes);
                }
                output.AppendFormat("{0}.{1:D3}s", time.Seconds, time.Milliseconds);
                return output.ToString();
            }
        }

		/// <summary>
		/// Holds and draws every entry; it is created in InitializeComponent.
		/// </summary>
		private Utilities.CollapsableLog.CollapsableLog collapsableLog;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MessageLogControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Assigned after InitializeComponent, since the log doesn't exist before it runs.
			this.collapsableLog.ExtraMenuItemGetter = this.GetExtraItems;
		}

		/// <summary>
		/// Forwards to the inner log and is hidden from the designer; InitializeComponent starts it
		/// at 0.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int BufferCapacity
		{
			get
			{
				return this.collapsableLog.BufferCapacity;
			}
			set
			{
				this.collapsableLog.BufferCapacity = value;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.collapsableLog = new Utilities.CollapsableLog.CollapsableLog();
			this.SuspendLayout();
			// 
			// collapsableLog
			// 
			this.collapsableLog.BodyFont = new System.Drawing.Font("Courier New", 8F);
			this.collapsableLog.BufferCapacity = 0;
			this.collapsableLog.Dock = System.Windows.Forms.DockStyle.Fill;
			this.collapsableLog.DockPadding.All = 2;
			this.collapsableLog.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 8F);
			this.collapsableLog.ItemHeight = 16;
			this.collapsableLog.Location = new System.Drawing.Point(0, 0);
			this.collapsableLog.Name = "collapsableLog";
			this.collapsableLog.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(228)))), ((int)(((byte)(228)))));
			this.collapsableLog.SelectedBorderColor = System.Drawing.Color.SlateGray;
			this.collapsableLog.Size = new System.Drawing.Size(376, 224);
			this.collapsableLog.TabIndex = 0;
			// 
			// MessageLogControl
			// 
			this.Controls.Add(this.collapsableLog);
			this.Name = "MessageLogControl";
			this.Size = new System.Drawing.Size(376, 224);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Responses are logged as Receive, so they are the only entries whose header shows a
		/// return code.
		/// </summary>
		public void AddMessageResponse(OltTemplate baseOlt, byte[] bytes, long timestamp)
		{
			this.AddMessage(baseOlt, bytes, MessageTransactionType.Receive, timestamp);
		}

		public void AddMessageRequest(OltTemplate baseOlt, byte[] bytes, long timestamp)
		{
			this.AddMessage(baseOlt, bytes, MessageTransactionType.Transmit, timestamp);
		}

		public void AddAutoMessage(OltTemplate baseOlt, byte[] bytes, long timestamp)
		{
			this.AddMessage(baseOlt, bytes, MessageTransactionType.Autonomous, timestamp);
		}

		public void BeginUpdate()
		{
			this.collapsableLog.BeginUpdate();
		}

		public void EndUpdate()
		{
			this.collapsableLog.EndUpdate();
		}

		/// <summary>
		/// The header is unpacked here for the fields and again inside ParseBytes for the length
		/// check.
		/// </summary>
		private void AddMessage( OltTemplate baseOlt, byte[] bytes, MessageTransactionType exchangeType, long timestamp)
		{
			MessageLogControl.ListItem item = new MessageLogControl.ListItem();
			item.Bytes = bytes;
			item.ExchangeType = exchangeType;
			item.BaseOlt = baseOlt;
			item.Timestamp = timestamp;

			// An exception anywhere in this block, AddEntry included, discards the message and
			// adds nothing to the log.
			try
			{
				MessageHeader mh =
					(item.ExchangeType == MessageTransactionType.Transmit) ?
						MessageHeader.UnpackTx(bytes) :
						MessageHeader.UnpackRx(bytes);

				item.MessageID = mh.MessageID;
				item.CorrTag = mh.CorrelationTag;
				item.Length = mh.MessageLength;
				// Fields the header lacks keep their default of 0.
				if (mh.HasReturnCode)
					item.RetCode = (ushort)mh.ReturnCode;
				if (mh.HasSequenceNumber)
					item.SequenceNum = mh.SequenceNumber;
				item.ParseBytes();
				item.CacheText();
				this.collapsableLog.AddEntry(item);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Returns null when nothing is selected; the cast throws if an entry isn't a ListItem.
		/// </summary>
		private ListItem GetFirstSelectedItem()
		{
			return (ListItem)this.collapsableLog.SelectedEntries.FirstOrDefault();
		}

		/// <summary>
		/// Called by the log to build its context menu, and always returns exactly one item, the
		/// parse action or a failure entry.
		/// </summary>
		private List<ToolStripMenuItem> GetExtraItems()
		{
			ListItem li;
			bool tx;
			MessageParseForm form;
			ToolStripMenuItem menu;

			try
			{
				li = GetFirstSelectedItem();
				// With nothing selected, li is null and this line throws before the check below,
				// which also ends in the failure item.
				tx = li.ExchangeType == MessageTransactionType.Transmit;

				// Messages with an error return code or a parse error, and message IDs that
				// shouldn't be shown, get the failure item.
				if (li == null || li.GetRetCodeError())
				{
					throw new InvalidOperationException();
				}
				if (!PcHostGuiCommon.ShouldMessageBeVisible(li.MessageID))
				{
					throw new InvalidOperationException();
				}
				// Try to parse.  If this fails, we'll get an exception and won't add the menu option.
				MessagePacker.Unpack(((FirstClassDeviceTemplate)li.BaseOlt).GetComm().Comm, li.Bytes, tx);
				
				// A new form is built each time the menu is built and kept in the item's Tag, so
				// the click handler shows it with this control as owner.
				form = new MessageParseForm(li.BaseOlt, tx, li.Bytes);
				menu = new ToolStripMenuItem("Parsed Message Data...");
				menu.Tag = form;
				menu.Click += delegate(object sender, EventArgs e)
				{
					((MessageParseForm)((ToolStripMenuItem)sender).Tag).Show(this);
				};
				return new List<ToolStripMenuItem>(new[] {menu});
			}
			catch
			{
				// If anything bad happens above, we can't parse it.  Offer a failure entry instead.
				menu = new ToolStripMenuItem("Parse Failure: Can't Parse");
				// The failure item has no click handler and only reports that parsing isn't
				// possible.
				return new List<ToolStripMenuItem>(new[] {menu});
			}
		}
	}
}
