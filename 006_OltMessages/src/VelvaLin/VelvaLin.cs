using AutoPacker;
using FrameParsing;
using Utilities;

namespace VelvaLin
{
    //All command destined for an olt come in a TKMessage object
    public class TkMessage : TkMessageBase
    {
    }

    //All autonomous messages come in the form of TkAutonomousMessage
    public class TkAutonomousMessage : TkMessageBase
    {
		private ushort corrTag;

		/// <summary>
		/// Any ushort is accepted and stored as is, with no check.
		/// </summary>
		public ushort CorrTag
		{
			get
			{
				return corrTag;
			}
			set
			{
				corrTag = value;
			}
		}
    }

}
