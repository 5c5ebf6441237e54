using System.Collections.Generic;
using PcHostGui.Templates.Domain_Templates;

namespace PcHostGui.Templates.OLT_Templates
{
	public partial class OltTemplate
	{
		private readonly TemplateList _domains = new TemplateList();

		/// <summary>The OLT's domains; kept apart from Children like the ONUs.</summary>
		public TemplateList Domains { get { return _domains; } }

		public List<DomainTemplate> GetAllDomains()
		{
			List<DomainTemplate> ret = new List<DomainTemplate>();
			lock (_domains)
				foreach (DomainTemplate d in _domains)
					ret.Add(d);
			return ret;
		}

		/// <summary>The domain with that ID, or null.</summary>
		public DomainTemplate FindDomain(int pDomainID)
		{
			return GetAllDomains().Find(d => d.DomainID == pDomainID);
		}
	}
}
