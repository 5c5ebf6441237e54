using System.IO;
using System.Linq;
using System.Windows.Forms;
using SharedControls.FirmwareUpgrade;

namespace PcHostGui
{
	/// <summary>Developer feature: the newest file in the firmware folder next to the program whose name holds the product id in hex.</summary>
	public class IxnedexFirmwareFileGetter : IFirmwareFileGetter
	{
		public static readonly string FirmwareFolder = Path.Combine(Application.StartupPath, "firmware");

		public string GetFirmwareFile(ushort productID)
		{
			if (!Directory.Exists(FirmwareFolder))
				return null;
			return new DirectoryInfo(FirmwareFolder).GetFiles()
				.Where(f => f.Name.IndexOf(productID.ToString("X4"), System.StringComparison.OrdinalIgnoreCase) >= 0)
				.OrderByDescending(f => f.LastWriteTime).Select(f => f.FullName).FirstOrDefault();
		}
	}
}
