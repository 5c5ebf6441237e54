/*
 * Declares contracts for messages that hold a link, port or tagged label, that return a ulong
 * statistic selected by StatisticsIds, or that set a count and array length through a reflected
 * FieldInfo or a field name.
 */
using System.Reflection;
using Utilities;
using OltCommunicationLib;

namespace OltMessages
{
    public interface ILinkLabel
    {
        MacAddress LinkLabel { get; set; }
    }
    public interface IPortLabel
    {
        PortLabel MyPortLabel { get; set; }
    }
    public interface ICanGetStat
    {
        ulong GetStat(StatisticsIds stat);
        string AssociatedLabel { get; set; }
    }
    public interface ITaggedLabel
    {
        TaggedLabel TagLabel { get; set; }
    }
    public interface ICanSetCountAndArrayLength
    {
        void SetLength(FieldInfo fiToSet, int newLength);
        void SetLength(string countFieldName, int newLength);
    }
}
