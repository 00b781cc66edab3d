using System.Windows.Forms;

namespace FalconPowerMeter
{
    /// <summary>
    /// A window that MainForm shows with ShowDialog and that goes away with Hide. Hiding it ends
    /// ShowDialog, as on Windows; Mono's modal loop ends only on a DialogResult.
    /// </summary>
    public class ModalDialog : Form
    {
        protected override void SetVisibleCore(bool value)
        {
            if (!value && Modal)
            {
                DialogResult = DialogResult.Cancel;
            }
            base.SetVisibleCore(value);
        }
    }
}
