/*
 * Opens a non-modal window listing every link under each OLT, including links with no ONU.
 * Selecting a link subscribes to the raw bytes of that link's OLT connection. Frames whose message
 * ID matches OamDebugFrameId are appended in hex, each with a time stamp. Only one connection is
 * watched at a time, and closing the window drops the subscription.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using PcHostGui;
using PcHostGui.Templates;

namespace SharedControls.OamDebug
{
    /// <summary>
    /// Utilities > Host OAM Debug: pick a link of the network, then watch the OAM debug frames
    /// (autonomous message 0x8013) that its OLT sends to the host, as hex.
    /// </summary>
    public class OamDebugSelectLinkWindow : Form
    {
        private const ushort OamDebugFrameId = 0x8013;
        private readonly ListBox _links = new ListBox();
        private readonly TextBox _frames = new TextBox();
        /// <summary>
        /// The connection whose BytesReceivedRaw currently has FrameReceived attached, or null.
        /// </summary>
        private TemplateConnection _watched;

        public static void Show(NetworkMap map)
        {
            new OamDebugSelectLinkWindow(map).Show();
        }

        private OamDebugSelectLinkWindow(NetworkMap map)
        {
            Text = "Host OAM Debug";
            Width = 640; Height = 420;
            _links.Dock = DockStyle.Left;
            _links.Width = 260;
            foreach (NetworkMap.Olt olt in map.Olts)
            {
                foreach (NetworkMap.Onu onu in olt.Onus)
                    foreach (NetworkMap.Link link in onu.Links)
                        _links.Items.Add(new Item(link, olt.Mac + " / " + onu.Mac + " / " + link.Mac));
                foreach (NetworkMap.Link link in olt.UnassociatedLinks)
                    _links.Items.Add(new Item(link, olt.Mac + " / " + link.Mac));
            }
            _frames.Multiline = true;
            _frames.ReadOnly = true;
            _frames.ScrollBars = ScrollBars.Both;
            _frames.Dock = DockStyle.Fill;
            _frames.Font = new System.Drawing.Font("Courier New", 8F);
            Controls.Add(_frames);
            Controls.Add(_links);
            _links.SelectedIndexChanged += (s, e) => Watch(((Item)_links.SelectedItem).Link);
            // Watch(null) detaches the handler, so frames stop arriving once the form is closed.
            FormClosed += (s, e) => Watch(null);
        }

        /// <summary>
        /// Unsubscribes before subscribing, so at most one handler is attached. Links of the same
        /// OLT share one connection, so frames are not filtered by link.
        /// </summary>
        private void Watch(NetworkMap.Link link)
        {
            if (_watched != null)
                _watched.BytesReceivedRaw -= FrameReceived;
            _watched = link == null ? null : link.ParentOlt.ActualTemplate.GetComm();
            if (_watched != null)
            {
                _frames.Text = "OAM debug frames from the OLT of link " + link.Mac + ":" + Environment.NewLine;
                _watched.BytesReceivedRaw += FrameReceived;
            }
        }

        private void FrameReceived(object sender, TemplateBytesEventArgs e)
        {
            byte[] b = e.Bytes;
            // When the first byte is 0xF1 the ID is read from bytes 2–3, otherwise from bytes 0–1.
            // For example, F1 00 80 13 gives start 2 and (0x80<<8)|0x13 = 0x8013, a match.
            int start = (b.Length > 0 && b[0] == 0xF1) ? 2 : 0;
            if (b.Length < start + 2 || ((b[start] << 8) | b[start + 1]) != OamDebugFrameId)
                return;
            // The line holds the whole frame in hex, including any leading bytes before the ID.
            StringBuilder line = new StringBuilder(DateTime.Now.ToString("HH:mm:ss.fff "));
            foreach (byte x in b)
                line.Append(x.ToString("X2")).Append(' ');
            // BeginInvoke runs the append on the form's UI thread, without blocking the caller
            // that raised the event.
            BeginInvoke((MethodInvoker)(() => _frames.AppendText(line.ToString() + Environment.NewLine)));
        }

        /// <summary>
        /// Pairs a link with its list text; ListBox shows items through ToString.
        /// </summary>
        private class Item
        {
            public NetworkMap.Link Link;
            private readonly string _text;
            public Item(NetworkMap.Link link, string text) { Link = link; _text = text; }
            public override string ToString() { return _text; }
        }
    }
}
