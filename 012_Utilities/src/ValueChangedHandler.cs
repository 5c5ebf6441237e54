using System.Windows.Forms;

namespace Utilities
{
	 /// <summary>
	 /// ValueChangedHandler delegate
	 /// </summary>
	 /// <param name="pControl">The control of value changed.</param>
	 public delegate void ValueChangedHandler(Control pControl); 
}
