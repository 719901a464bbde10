using System.Drawing;
using System.Windows.Forms;

namespace 防盗编程器
{
    /// <summary>
    /// 等待对话框: 标题, 文本, progressFlag 时带进度条(最大值 progressNum), arFlag 时从右到左
    /// </summary>
    public class waitMessageForm : Form
    {
        private Label textLabel;
        private ProgressBar progressBar;

        public waitMessageForm(string title, string text, bool arFlag, bool progressFlag, int progressNum)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, progressFlag ? 110 : 80);

            textLabel = new Label();
            textLabel.Text = text;
            textLabel.Font = new Font("Lucida Sans Unicode", 10);
            textLabel.TextAlign = ContentAlignment.MiddleCenter;
            textLabel.SetBounds(10, 10, 340, 60);
            Controls.Add(textLabel);

            progressBar = new ProgressBar();
            progressBar.Maximum = progressNum;
            progressBar.SetBounds(10, 75, 340, 20);
            progressBar.Visible = progressFlag;
            Controls.Add(progressBar);

            if (arFlag)
            {
                RightToLeft = RightToLeft.Yes;
                RightToLeftLayout = true;
            }
        }
    }
}
