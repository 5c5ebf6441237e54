/*
 * Holds the IGMP forwarding setting for each generated or received message kind (report, leave,
 * query, other), split into upstream and downstream. ForwardingControl pairs the two directions.
 * MessageData turns the seven pairs into a readable multi-line text in a fixed order: generated
 * kinds first, then received kinds, upstream before downstream. perVlanMode is carried in the
 * class but is not printed.
 */
using System.Text;

using Utilities;
using OltCommunicationLib;
using AutoPacker;

namespace OltMessages
{
    public class ForwardingControl : PackedClass
    {
        /// <summary>
        /// Not initialized here, unlike the ForwardingControl fields of HxIgmpOneVlanCopyMode.
        /// </summary>
        public ForwardingInfoPerFrameType down;
        public ForwardingInfoPerFrameType up;
        public ForwardingControl()
        {
        }
    }

    public class HxIgmpOneVlanCopyMode : PackedClass
    {
        public ForwardingControl genReport = new ForwardingControl();
        public ForwardingControl genLeave = new ForwardingControl();
        public ForwardingControl genQuery = new ForwardingControl();
        public ForwardingControl recvReport = new ForwardingControl();
        public ForwardingControl recvLeave = new ForwardingControl();
        public ForwardingControl recvQuery = new ForwardingControl();
        public ForwardingControl recvOther = new ForwardingControl();

        public ForwardingInfoPerVlan perVlanMode;


        /// <summary>
        /// Each line begins with a newline, so the result starts with a line break and has none at
        /// the end.
        /// </summary>
        public string MessageData()
        {
            StringBuilder sb = new StringBuilder();

            
            // The tab counts vary per label to line up the colons in a fixed-width view.
            sb.Append("\nGenerated Report Upstream\t\t: " + this.genReport.up.ToString());
            sb.Append("\nGenerated Report Downstream\t: " + this.genReport.down.ToString());

            sb.Append("\nGenerated Leave Upstream\t\t: " + this.genLeave.up.ToString());
            sb.Append("\nGenerated Leave Downstream\t: " + this.genLeave.down.ToString());

            sb.Append("\nGenerated Query Upstream\t\t: " + this.genQuery.up.ToString());
            sb.Append("\nGenerated Query Downstream\t\t: " + this.genQuery.down.ToString());


            sb.Append("\nReceived Report Upstream\t\t: " + this.recvReport.up.ToString());
            sb.Append("\nReceived Report Downstream\t\t: " + this.recvReport.down.ToString());

            sb.Append("\nReceived Leave Upstream\t\t: " + this.recvLeave.up.ToString());
            sb.Append("\nReceived Leave Downstream\t\t: " + this.recvLeave.down.ToString());

            sb.Append("\nReceived Query Upstream\t\t: " + this.recvQuery.up.ToString());
            sb.Append("\nReceived Query Downstream\t\t: " + this.recvQuery.down.ToString());

            sb.Append("\nReceived Other Upstream\t\t: " + this.recvOther.up.ToString());
            sb.Append("\nReceived Other Downstream\t\t: " + this.recvOther.down.ToString());
            return sb.ToString();
        }
    }


}
