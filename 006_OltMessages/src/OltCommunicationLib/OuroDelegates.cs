/*
 * Declares a single delegate shape: a function that takes a Message and returns a Message.
 */
using OltMessages;

namespace OltCommunicationLib
{
    public delegate Message MessageSender(Message m);
}
