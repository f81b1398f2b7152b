/*
 * Saves a wrong license key, clears the in-memory copy so LoginForm has to read it back, and turns
 * on automatic login so the form presses its own button; the key must then be refused, leaving the
 * mode at ERROR and the form visible.
 */
using System.Windows.Forms;
using WindowsFormsApplication1;
using Xunit;

namespace WindowsFormsApplication1.Tests
{
    /// <summary>
    /// ライセンスキーの確認（正しいキーはテストに置かない）
    /// </summary>
    public class LoginTests
    {
        [Fact]
        public void WrongKeyRefusedByAutoLogin()
        {
            TestEnv.Init();
            Util.MODE = Mode.ERROR;
            Util.u_license = "wrong-key";
            Util.saveLicense();
            Util.u_license = null;
            Util.AUTO = true;
            try
            {
                using (LoginForm login = new LoginForm(false))
                {
                    login.Show();
                    Label message = TestEnv.Get<Label>(login, "lblMessage");
                    Assert.Equal("wrong-key", TestEnv.Get<TextBox>(login, "txtLicense").Text);

                    // 自動ログインは AUTO_TIME 秒後にボタンを押す
                    Assert.True(TestEnv.Pump(() => message.Text != "", (Util.AUTO_TIME + 3) * 1000));
                    Assert.Equal(Mode.ERROR, Util.MODE);
                    Assert.True(login.Visible);
                }
            }
            finally
            {
                // AUTO is static, so it is reset even when an assertion fails, keeping later tests
                // from auto-logging in.
                Util.AUTO = false;
            }
        }
    }
}
