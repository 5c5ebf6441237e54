using System.Collections.Generic;
using PcHostGui.Templates.Link_Templates;

namespace PcHostGui.Templates.ONU_Templates
{
	public partial class OnuTemplate
	{
		/// <summary>Copy of the ONU's links, so callers can change the list without touching the tree.</summary>
		public List<LinkTemplate> GetAllLinks()
		{
			List<LinkTemplate> outList = new List<LinkTemplate>();
			foreach (LinkTemplate link in this.Links)
				outList.Add(link);
			return outList;
		}
	}
}
