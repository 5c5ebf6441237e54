/*
 * Keeps a thread-safe queue of autonomous messages that an OltMessaging instance raises through
 * its OnAutonomousMessageSeen event. AutoMessageHelper subscribes once, in its constructor, and
 * queues every message from then on. Callers poll it with CheckForAutonomousMessages or
 * CountOfMessages and then drain it with GetUnprocessedAutonomousMessage. AutonomousMessageCapture
 * subscribes only between StartCapture and StopCapture. It keeps only messages whose runtime type
 * is in the list given to StartCapture, or every message when that list is empty.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using OltMessages;

namespace OltCommunicationLib
{
    /// <summary>
    /// Bare-bones class for queueing up autonomous messages. 
    /// </summary>
    public class AutoMessageHelper
    {
        public int Registercount
        {
            get
            {
                return registerCount;
            }
        }

        public void ClearRegisterCounts()
        {
            registerCount = 0;
        }
        private int registerCount = 0;
        /// <summary>
        /// Queue.Synchronized makes each Enqueue, Dequeue, Count and Clear call run under a lock,
        /// so the event handler can add messages while another thread reads them.
        /// </summary>
        Queue messageQueue = Queue.Synchronized(new Queue());

        private AutoMessageHelper()
        {
        }

        /// <summary>
        /// Only messages raised after this subscription are queued; earlier ones are never seen by
        /// this helper.
        /// </summary>
        public AutoMessageHelper(OltMessaging messaging)
        {
            messaging.OnAutonomousMessageSeen += new OltMessaging.MessageAlerter(messaging_OnAutonomousMessageSeen);
        }

        public int CountOfMessages()
        {
            return messageQueue.Count;
        }

        public bool CheckForAutonomousMessages()
        {
            return messageQueue.Count != 0;
        }

        /// <summary>
        /// Thread.Sleep reads its argument as milliseconds, so a value of 5 waits 5 ms before the
        /// single check.
        /// </summary>
        public bool CheckForAutonomousMessages( int pollTimeUs)
        {
            Thread.Sleep(pollTimeUs);
            return CheckForAutonomousMessages();
        }

        public bool UnprocessedAutonomousMessages
        {
            get
            {
                return CheckForAutonomousMessages();
            }
        }

        /// <summary>
        /// Queue.Dequeue throws InvalidOperationException on an empty queue, so check
        /// CheckForAutonomousMessages first.
        /// </summary>
        public OltMessages.Message GetUnprocessedAutonomousMessage()
        {
            return (OltMessages.Message)messageQueue.Dequeue();
        }

        /// <summary>
        /// Acts only on the local queue; nothing here touches a socket.
        /// </summary>
        public void ClearSocket()
        {
            ClearAutonomousMessageQueue();
        }

        public void ClearAutonomousMessageQueue()
        {
            messageQueue.Clear();
        }
       
        void messaging_OnAutonomousMessageSeen(OltMessages.Message m)
        {
            messageQueue.Enqueue(m);
        }
    }

    public class AutonomousMessageCapture
    {
        OltMessaging myOlt;
        ArrayList captureTypes;
        Queue q = Queue.Synchronized(new Queue());
        bool capturing = false;

        /// <summary>
        /// public AutonomousMessageCapture()
        /// </summary>
        /// <param name="myOlt">
        /// myOlt has type OltMessaging
        /// </param>
        public AutonomousMessageCapture( OltMessaging myOlt )
        {
            this.myOlt = myOlt;
        }
        public void StartCapture( params Type[] captureTypes )
        {
            // Unsubscribing before subscribing again keeps the handler from being attached twice,
            // which would queue each message twice.
            if (capturing) StopCapture();
            this.captureTypes = new ArrayList(captureTypes);
            q.Clear();
            myOlt.OnAutonomousMessageSeen += new OltMessaging.MessageAlerter(myOlt_OnAutonomousMessageSeen);
            capturing = true;
        }
        public void StopCapture()
        {
            // A new delegate for the same target and method compares equal, so this removes the
            // one added in StartCapture; if none is attached it does nothing.
            myOlt.OnAutonomousMessageSeen -= new OltMessaging.MessageAlerter(myOlt_OnAutonomousMessageSeen);
            capturing = false;
        }

        /// <summary>
        /// Returns null on an empty queue instead of throwing, unlike AutoMessageHelper.
        /// </summary>
        public Message GetNext()
        {
            if (q.Count != 0)
            {
                return (Message)q.Dequeue();
            }
            else
            {
                return null;
            }
        }

        public int NumCaptured { get { return q.Count; } }

        void myOlt_OnAutonomousMessageSeen(Message m)
        {
            // An empty type list means capture everything; Contains matches the exact runtime
            // Type, so a derived message type does not match its base.
            if (captureTypes.Count == 0)
            {
                q.Enqueue(m);
            }
            else if (captureTypes.Contains(m.GetType()))
            {
                q.Enqueue(m);
            }
        }
    }
}
