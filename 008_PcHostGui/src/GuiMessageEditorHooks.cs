using System;
using AutoPacker;
using PcHostGui.Templates;
using PcHostGui.Templates.OLT_Templates;
using SharedControls;
using VelvaLin;

namespace PcHostGui
{
	/// <summary>The message windows send through the OLT's own connection, so the program sees the exchange.</summary>
	public class GuiMessageEditorHooks : IMessageEditorHooks
	{
		readonly Func<OltTemplate> getOlt;

		public GuiMessageEditorHooks(Func<OltTemplate> getOlt)
		{
			this.getOlt = getOlt;
		}

		public void Send(MessageTypes verb, TkMessage msg)
		{
			MessageResult result = getOlt().Comm.SendMessage(verb, msg);
			if (result != MessageResult.OK)
				throw new ApplicationException("The OLT answered: " + result);
		}
	}

	/// <summary>Edits a request that was sent (its bytes) and sends it again to the OLT.</summary>
	public class RequestEditorImmediateForm : MessageSendWindow
	{
		public RequestEditorImmediateForm(OltTemplate olt, byte[] bytes)
			: base(olt.Comm.Comm)
		{
			Hooks = new GuiMessageEditorHooks(() => olt);
			Title = "Re-Send Message -- " + olt.GetLabelString();
			SetRequestBytes(bytes);
		}
	}
}
