using System;
using System.Collections.Generic;
using PcHostGui.Templates.Link_Templates;

namespace PcHostGui.Templates.OLT_Templates
{
	public partial class OltTemplate
	{
		private int _batchDepth = 0;

		/// <summary>True between StartBatchUpdate and the matching EndBatchUpdate.</summary>
		public bool InBatchUpdate { get { return _batchDepth > 0; } }

		/// <summary>Raised when the outermost batch update ends.</summary>
		public event EventHandler BatchUpdateEnded;

		/// <summary>Marks the start of many changes in a row; views wait for the end to refresh.</summary>
		public void StartBatchUpdate()
		{
			System.Threading.Interlocked.Increment(ref _batchDepth);
		}

		public void EndBatchUpdate()
		{
			if (System.Threading.Interlocked.Decrement(ref _batchDepth) == 0 && BatchUpdateEnded != null)
				BatchUpdateEnded(this, EventArgs.Empty);
		}

		/// <summary>Copy of the links that hang directly on the OLT.</summary>
		public List<LinkTemplate> GetUnassociatedLinks()
		{
			List<LinkTemplate> outList = new List<LinkTemplate>();
			foreach (LinkTemplate link in this.UnassociatedLinks)
				outList.Add(link);
			return outList;
		}
	}
}
