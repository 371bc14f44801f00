using System.Windows.Forms;
using Xunit;

namespace POS.Tests
{
    public class LoginTests
    {
        [Fact]
        public void MainWindowOpensWithCompanyMenu()
        {
            Ui.Run(() =>
            {
                Login login = new Login();
                login.Show();
                Ui.Pump();
                Assert.True(login.IsMdiContainer);
                MenuStrip menu = login.MainMenuStrip;
                Assert.Equal("Company", menu.Items[0].Text);
                Assert.True(menu.Items[0].Enabled);
            });
        }
    }
}
