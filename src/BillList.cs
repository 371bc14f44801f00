using System;
using System.Windows.Forms;

namespace POS
{
    /// <summary>
    /// A bill list that raises TextChanged whenever a pick changes the text it shows, as the code of
    /// Bill Operation and Bill Modify (which load the bill on TextChanged) expects. Mono's list does
    /// not when the pick is the bill it showed while the code bound it: it compares with the text it
    /// kept from then.
    /// </summary>
    internal class BillList : ComboBox
    {
        private string raised = "";

        protected override void OnTextChanged(EventArgs e)
        {
            raised = Text;
            base.OnTextChanged(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (Text != raised)
            {
                OnTextChanged(EventArgs.Empty);
            }
            base.OnSelectedIndexChanged(e);
        }
    }
}
