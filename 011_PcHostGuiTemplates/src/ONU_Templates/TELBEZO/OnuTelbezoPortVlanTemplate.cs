/*
 * Keeps one ONU user port's TELBEZO VLAN mode in step with the device. Mode chooses which config
 * subclass is built: Transparent carries no values, Tag carries EtherType and Tag, and Translate
 * carries those as defaults plus one entry per Translations item. Revert reads the config back,
 * and the runtime type of the received config decides which fields are copied. Modes are cast
 * through their numeric values in both directions, so the local and message enums must keep
 * matching numbers.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using OltMessages;
using PcHostGui.Templates.Common_Templates;
using VelvaLin;
using VelvaLin.Telbezo;

namespace PcHostGui.Templates.ONU_Templates.TELBEZO
{
	[OnuPortSettings(OltProductIds.All, OnuProductIds.All, PortNums.AllUser, OperationModes.Telbezo)]
	public class OnuTelbezoPortVlanTemplate : PortSettingsTemplate
	{
		[AutoSave]
		public TelbezoOnuPortVlanModes Mode = TelbezoOnuPortVlanModes.Transparent;
		[AutoSave]
		public ushort EtherType = 0;
		[AutoSave]
		public ushort Tag = 0;
		[AutoSave]
		public List<TelbezoOnuPortVlanTranslation> Translations = new List<TelbezoOnuPortVlanTranslation>();

		public OnuTelbezoPortVlanTemplate(OnuPortTemplate pParent)
			: base("TELBEZO Port Vlan", pParent)
		{
		}

		protected override bool ApplySingleInner()
		{
			TkTelbezoOnuPortVlan msg = new TkTelbezoOnuPortVlan();
			msg.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, PortNum);
			switch(Mode)
			{
				case TelbezoOnuPortVlanModes.Transparent:
					msg.config = new TkTelbezoOnuPortVlanTransparent();
					break;
				case TelbezoOnuPortVlanModes.Tag:
					msg.config = new TkTelbezoOnuPortVlanTag();
					((TkTelbezoOnuPortVlanTag)msg.config).vlanEtherType = this.EtherType;
					((TkTelbezoOnuPortVlanTag)msg.config).vlanTag = new TkVlanTag(this.Tag);
					break;
				case TelbezoOnuPortVlanModes.Translate:
					msg.config = new TkTelbezoOnuPortVlanTranslate();
					((TkTelbezoOnuPortVlanTranslate)msg.config).defaultEtherType = this.EtherType;
					((TkTelbezoOnuPortVlanTranslate)msg.config).defaultTag = new TkVlanTag(this.Tag);
					// Each translation becomes one wire entry in list order; an empty list sends
					// none.
					foreach(TelbezoOnuPortVlanTranslation tran in Translations)
					{
						TkTelbezoOnuPortVlanTranslation tkTran = new TkTelbezoOnuPortVlanTranslation();
						tkTran.vlanEtherTypeOld = tran.OldEtherType;
						tkTran.vlanTagOld = new TkVlanTag(tran.OldTag);
						tkTran.vlanEtherTypeNew = tran.NewEtherType;
						tkTran.vlanTagNew = new TkVlanTag(tran.NewTag);
						((TkTelbezoOnuPortVlanTranslate)msg.config).translations.Add(tkTran);
					}
					break;
				default:
					msg.config = null;
					break;
			}
			// The mode byte is set after the switch from the local enum's number, whichever
			// subclass was built.
			msg.config.mode = (TkTelbezoOnuPortVlanMode)(byte)this.Mode;

			return (Comm.SendSet(msg) == MessageResult.OK);
		}

		protected override bool RevertSingleInner()
		{
			TkTelbezoOnuPortVlan msg = new TkTelbezoOnuPortVlan();
			msg.targetPort = new TkTelbezoOnuPortLabel(FirstClassDevice.Mac, PortNum);
			// On failure it returns false before any field changes.
			if(Comm.SendGet(msg) != MessageResult.OK)
				return false;

			// Mode comes from the numeric mode field, separately from which config subclass
			// arrived.
			this.Mode = (TelbezoOnuPortVlanModes)msg.config.mode;
			// For Transparent, EtherType, Tag and Translations keep their previous local values.
			if(msg.config is TkTelbezoOnuPortVlanTransparent)
			{
			}
			else if(msg.config is TkTelbezoOnuPortVlanTag)
			{
				this.EtherType = ((TkTelbezoOnuPortVlanTag)msg.config).vlanEtherType;
				this.Tag = ((TkTelbezoOnuPortVlanTag)msg.config).vlanTag.tag;
			}
			else if(msg.config is TkTelbezoOnuPortVlanTranslate)
			{
				TkTelbezoOnuPortVlanTranslate tran = (TkTelbezoOnuPortVlanTranslate)msg.config;
				this.EtherType = tran.defaultEtherType;
				this.Tag = tran.defaultTag.tag;
				// Cleared before refilling so the list mirrors the device instead of piling up
				// duplicates across reverts.
				this.Translations.Clear();
				foreach(TkTelbezoOnuPortVlanTranslation tkTran in tran.translations)
				{
					TelbezoOnuPortVlanTranslation localTran = new TelbezoOnuPortVlanTranslation();
					localTran.OldEtherType = tkTran.vlanEtherTypeOld;
					localTran.OldTag = tkTran.vlanTagOld.tag;
					localTran.NewEtherType = tkTran.vlanEtherTypeNew;
					localTran.NewTag = tkTran.vlanTagNew.tag;
					this.Translations.Add(localTran);
				}
			}

			return true;
		}
	}

	/// <summary>
	/// An AutoSave holder for one old-to-new EtherType and tag pair; the template converts it to
	/// and from TkTelbezoOnuPortVlanTranslation, wrapping each tag in a TkVlanTag.
	/// </summary>
	public class TelbezoOnuPortVlanTranslation
	{
		[AutoSave]
		public ushort OldEtherType = 0;
		[AutoSave]
		public ushort OldTag = 0;
		[AutoSave]
		public ushort NewEtherType = 0;
		[AutoSave]
		public ushort NewTag = 0;

		public TelbezoOnuPortVlanTranslation()
		{
		}
	}
}
