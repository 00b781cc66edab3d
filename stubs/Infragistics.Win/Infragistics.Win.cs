// Stand-in for the Infragistics.Win control library, which no package registry serves: the
// button and appearance members that the program's designer code sets, on a plain Windows Forms
// Button.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum Alpha { Default, Transparent }
    public enum DefaultableBoolean { Default, True, False }
    public enum UIElementButtonStyle { Default, Office2007Button, WindowsXPCommandButton }

    public class Appearance
    {
        public Color BackColor, BackColor2, BackColorDisabled, BackColorDisabled2;
        public Color BorderColor, BorderColor2, BorderColor3DBase;
        public Alpha BorderAlpha;
    }
}

namespace Infragistics.Win.Misc
{
    public class UltraButton : Button
    {
        private Appearance appearance;

        /// <summary>
        /// The button takes the appearance's back color, or its disabled color while disabled.
        /// </summary>
        public Appearance Appearance
        {
            get { return appearance; }
            set { appearance = value; ShowAppearance(); }
        }

        public Appearance PressedAppearance { get; set; }
        public UIElementButtonStyle ButtonStyle { get; set; }
        public bool ShowFocusRect { get; set; }
        public bool ShowOutline { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            base.OnEnabledChanged(e);
            ShowAppearance();
        }

        private void ShowAppearance()
        {
            if (appearance != null)
                BackColor = Enabled ? appearance.BackColor : appearance.BackColorDisabled;
        }
    }
}
