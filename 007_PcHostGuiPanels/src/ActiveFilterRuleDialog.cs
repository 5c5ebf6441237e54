/*
 * Delegate signature for ActionDesired events raised by a templated control.
 */
namespace PcHostGui.Panels
{
 using System.Windows.Forms;
 using PcHostGui.Templates;

  public delegate void ActionDesiredEventHandler(TemplatedControl sender, ActionDesiredEventArgs e);
}
