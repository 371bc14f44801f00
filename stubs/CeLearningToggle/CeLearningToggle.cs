// Stands in for the CeLearningToggle on/off switch control (a WinForms control library that no registry here serves).
// The program only turns it on and off through IsOn; here it is a plain CheckBox whose Checked state is IsOn.
using System.ComponentModel;
using System.Windows.Forms;

public class CeLearningToggle : CheckBox
{
    [DefaultValue(false)]
    public bool IsOn
    {
        get { return Checked; }
        set { Checked = value; }
    }
}
