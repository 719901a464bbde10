/*
 * Builds a borderless, always-on-top dialog entirely in code. A dark strip at the top holds the
 * title and an image close button, and below it sit a message label and either two buttons or one.
 * Each constructor creates the controls, gives each button the DialogResult that closes the form,
 * then grows the form to fit its widest content and centres the message and buttons horizontally.
 * The strip and the title label share three mouse handlers that use the moving flag and the stored
 * press point to drag the whole form. The close button swaps between two resource images as the
 * cursor enters and leaves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using 防盗编程器.Properties;

public class CustomMessageBox : Form
{
    private Panel panel;
    private Label titleLable;
    private Button closeButton;
    private LabelEx messageLabel;
    private Button okButton;
    private Button cancelButton;

    /// <summary>
    /// Set on a press in the title strip and cleared on release; move events drag the form only
    /// while it is true.
    /// </summary>
    private bool moving;
    /// <summary>
    /// Cursor point at the press, in the coordinates of the pressed control; each move event is
    /// measured against it.
    /// </summary>
    private Point oldMousePosition;

    /// <summary>
    /// Two-button form. arFlag switches the title, message and both buttons to right-to-left and
    /// strips U+200F characters from their text. speFlag shows the message in red, left-aligned and
    /// 300 pixels wide. The buttons argument picks the DialogResult pair for OK/Cancel, Yes/No or
    /// Retry/Cancel; for any other value the buttons keep DialogResult.None, so clicking them does
    /// not close the form.
    /// </summary>
    public CustomMessageBox(string title, string message, string okButtonText, string cancelButtonText,
        bool arFlag, MessageBoxButtons buttons = MessageBoxButtons.OKCancel,
        bool speFlag = false)
    {
        FormBorderStyle = FormBorderStyle.None;
        MaximizeBox = false;
        MinimizeBox = false;
        ControlBox = false;
        StartPosition = FormStartPosition.CenterScreen;
        Size = new Size(300, 170);
        ShowInTaskbar = false;
        Text = title;
        TopMost = true;

        panel = new Panel();
        panel.Size = new Size(300, 50);
        Controls.Add(panel);
        panel.Location = new Point(0, 0);
        panel.BackColor = Color.FromArgb(67, 67, 67);
        // The strip has no border of its own to grab, so these three handlers are what make the
        // borderless form movable.
        panel.MouseDown += new MouseEventHandler(panel_MouseDown);
        panel.MouseMove += new MouseEventHandler(panel_MouseMove);
        panel.MouseUp += new MouseEventHandler(panel_MouseUp);

        titleLable = new Label();
        titleLable.AutoSize = true;
        titleLable.Text = title;
        if (arFlag)
        {
            titleLable.RightToLeft = RightToLeft.Yes;
            title = title.Replace("\u200F", "");
            titleLable.Text = title;
        }
        titleLable.Font = new Font("Lucida Sans Unicode", 10, FontStyle.Bold);
        titleLable.ForeColor = SystemColors.ButtonHighlight;
        panel.Controls.Add(titleLable);
        titleLable.Location = new Point(0, 9);
        // The label covers part of the strip, so it forwards the same drag handlers; otherwise a
        // press on the title text would not move the form.
        titleLable.MouseDown += new MouseEventHandler(panel_MouseDown);
        titleLable.MouseMove += new MouseEventHandler(panel_MouseMove);
        titleLable.MouseUp += new MouseEventHandler(panel_MouseUp);

        closeButton = new Button();
        closeButton.Font = new Font("Lucida Sans Unicode", 10);
        panel.Controls.Add(closeButton);
        closeButton.Size = new Size(35, 31);
        closeButton.BackColor = Color.Transparent;
        closeButton.BackgroundImage = Resources.操作键_删除_2x;
        closeButton.BackgroundImageLayout = ImageLayout.Center;
        closeButton.MouseEnter += new EventHandler(closeButton_MouseEnter);
        closeButton.MouseLeave += new EventHandler(closeButton_MouseLeave);
        closeButton.FlatStyle = FlatStyle.Flat;
        closeButton.Location = new Point(260, 9);
        closeButton.UseVisualStyleBackColor = true;

        // Widens the form and strip when a long title would collide with the close button. A
        // 280-wide title gives 280 + 35 = 315 > 298, so both become 320 wide and the button moves
        // to x = 280.
        if (titleLable.Width + closeButton.Width > 298)
        {
            Width = titleLable.Width + closeButton.Width + 5;
            panel.Width = titleLable.Width + closeButton.Width + 5;
            closeButton.Location = new Point(panel.Width - 40, 9);
        }

        messageLabel = new LabelEx();


        messageLabel.Font = new Font("Lucida Sans Unicode", 10);

        int widthMessageLabel = 280;

        // With speFlag the message label is 300 wide, so the width check below makes the form 310
        // and centres the label at x = 5, while the strip grows from 300 to 320.
        if (speFlag)
        {
            messageLabel.ForeColor = Color.Red;
            widthMessageLabel = 300;
            panel.Width += 20;
        }

        // Turns the two-character sequence backslash-n into a real line break, so text stored with
        // a literal backslash-n shows as two lines.
        message = message.Replace("\\n", "\r\n");
        messageLabel.Text = message;
        messageLabel.Location = new Point(10, 60);

        messageLabel.Size = new Size(widthMessageLabel, 70);
        messageLabel.TextAlign = ContentAlignment.MiddleCenter;

        if (speFlag)
        {
            messageLabel.TextAlign = ContentAlignment.MiddleLeft;
        }

        if (arFlag)
        {
            messageLabel.RightToLeft = RightToLeft.Yes;
            message = message.Replace("\u200F", "");
            messageLabel.Text = message;
        }

        okButton = new Button();
        okButton.Font = new Font("Lucida Sans Unicode", 10);
        okButton.Text = okButtonText;
        if (arFlag)
        {
            okButton.RightToLeft = RightToLeft.Yes;
            okButtonText = okButtonText.Replace("\u200F", "");
            okButton.Text = okButtonText;
        }
        okButton.Location = new Point(40, 140);
        okButton.AutoSize = true;

        cancelButton = new Button();
        cancelButton.Font = new Font("Lucida Sans Unicode", 10);
        cancelButton.Text = cancelButtonText;
        if (arFlag)
        {
            cancelButton.RightToLeft = RightToLeft.Yes;
            cancelButtonText = cancelButtonText.Replace("\u200F", "");
            cancelButton.Text = cancelButtonText;
        }
        cancelButton.AutoSize = true;
        cancelButton.Location = new Point(160, 140);

        // The close button always gets the second result of the pair, so closing from the title
        // strip returns the same value as the second button.
        if (MessageBoxButtons.OKCancel == buttons)
        {
            okButton.DialogResult = DialogResult.OK;
            cancelButton.DialogResult = DialogResult.Cancel;
            closeButton.DialogResult = DialogResult.Cancel;
        }
        else if (MessageBoxButtons.YesNo == buttons)
        {
            okButton.DialogResult = DialogResult.Yes;
            cancelButton.DialogResult = DialogResult.No;
            closeButton.DialogResult = DialogResult.No;
        }
        else if (MessageBoxButtons.RetryCancel == buttons)
        {
            okButton.DialogResult = DialogResult.Retry;
            cancelButton.DialogResult = DialogResult.Cancel;
            closeButton.DialogResult = DialogResult.Cancel;
        }

        // Width grows so each row fits with a margin. A 300-wide message label makes the form 310,
        // and two 150-wide buttons need more than 310, so the form then becomes 320.
        if (Width <= messageLabel.Width)
        {
            Width = messageLabel.Width + 10;
        }
        if (Width <= okButton.Width + cancelButton.Width + 10)
        {
            Width = okButton.Width + cancelButton.Width + 20;
        }
        // Height must cover the 60-pixel top offset, the message, a 10-pixel gap and the button.
        // For example, a 30-high button needs 70 + 30 + 70 = 170, which matches the initial
        // height.
        if (Height <= messageLabel.Height + okButton.Height + 70)
        {
            Height = messageLabel.Height + okButton.Height + 70;
        }


        // Positions are computed only after the final Width is known. With Width 300 and two
        // 75-wide buttons, OK sits at (300 - 75 - 75 - 10) / 2 = 70 and Cancel at 70 + 75 + 10 =
        // 155, both at y = 60 + 70 + 10 = 140.
        messageLabel.Location = new Point((Width - messageLabel.Width) / 2, 60);
        okButton.Location = new Point((Width - okButton.Width - cancelButton.Width - 10) / 2, 60 + messageLabel.Height + 10);
        cancelButton.Location = new Point(okButton.Location.X + okButton.Width + 10, 60 + messageLabel.Height + 10);

        Controls.Add(messageLabel);
        Controls.Add(okButton);
        Controls.Add(cancelButton);

    }

    /// <param name="title">文字</param>
    /// <param name="arFlag">阿拉伯文字是从右向左读</param>
    public CustomMessageBox(string title, string message, string okButtonText, bool arFlag)
    {
        // Single-button form with larger fonts: an 18-point title and 12-point message and button.
        // The same right-to-left handling and fit-to-content sizing apply.
        FormBorderStyle = FormBorderStyle.None;
        MaximizeBox = false;
        MinimizeBox = false;
        ControlBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterScreen;
        Size = new Size(300, 170);
        Text = title;
        TopMost = true;

        panel = new Panel();
        panel.Size = new Size(300, 50);
        Controls.Add(panel);
        panel.Location = new Point(0, 0);
        panel.BackColor = Color.FromArgb(67, 67, 67);
        panel.MouseDown += new MouseEventHandler(panel_MouseDown);
        panel.MouseMove += new MouseEventHandler(panel_MouseMove);
        panel.MouseUp += new MouseEventHandler(panel_MouseUp);

        titleLable = new Label();
        titleLable.AutoSize = true;
        titleLable.Text = title;
        if (arFlag)
        {
            titleLable.RightToLeft = RightToLeft.Yes;
            title = title.Replace("\u200F", "");
            titleLable.Text = title;
        }
        titleLable.Font = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);
        titleLable.ForeColor = SystemColors.ButtonHighlight;
        panel.Controls.Add(titleLable);
        titleLable.Location = new Point(0, 9);
        titleLable.MouseDown += new MouseEventHandler(panel_MouseDown);
        titleLable.MouseMove += new MouseEventHandler(panel_MouseMove);
        titleLable.MouseUp += new MouseEventHandler(panel_MouseUp);

        closeButton = new Button();
        closeButton.Font = new Font("Lucida Sans Unicode", 12);
        panel.Controls.Add(closeButton);
        closeButton.Size = new Size(35, 31);
        closeButton.BackgroundImage = Resources.操作键_删除_2x;
        closeButton.BackgroundImageLayout = ImageLayout.Center;
        closeButton.MouseEnter += new EventHandler(closeButton_MouseEnter);
        closeButton.MouseLeave += new EventHandler(closeButton_MouseLeave);
        closeButton.FlatStyle = FlatStyle.Flat;
        closeButton.Location = new Point(260, 9);
        closeButton.UseVisualStyleBackColor = true;

        if (titleLable.Width + closeButton.Width > 298)
        {
            Width = titleLable.Width + closeButton.Width + 5;
            panel.Width = titleLable.Width + closeButton.Width + 5;
            closeButton.Location = new Point(panel.Width - 40, 9);
        }

        message = message.Replace("\\n", "\r\n");
        messageLabel = new LabelEx();
        messageLabel.Font = new Font("Lucida Sans Unicode", 12);
        messageLabel.Text = message;
        messageLabel.Location = new Point(10, 60);
        messageLabel.Size = new Size(280, 70);
        messageLabel.TextAlign = ContentAlignment.MiddleCenter;

        if (arFlag)
        {
            messageLabel.RightToLeft = RightToLeft.Yes;
            message = message.Replace("\u200F", "");
            messageLabel.Text = message;
        }

        okButton = new Button();
        okButton.Font = new Font("Lucida Sans Unicode", 12);
        okButton.Text = okButtonText;
        if (arFlag)
        {
            okButton.RightToLeft = RightToLeft.Yes;
            okButtonText = okButtonText.Replace("\u200F", "");
            okButton.Text = okButtonText;
        }
        okButton.AutoSize = true;
        okButton.Location = new Point(120, 140);
        // The button and the close button both return Yes, so the caller gets the same result
        // whichever one closed the dialog.
        okButton.DialogResult= DialogResult.Yes;
        closeButton.DialogResult = DialogResult.Yes;

       

        if (Width <= messageLabel.Width)
        {
            Width = messageLabel.Width + 10;
        }
        if (Width <= okButton.Width + 10)
        {
            Width = okButton.Width + 20;
        }
        if (Height <= messageLabel.Height + okButton.Height + 70)
        {
            Height = messageLabel.Height + okButton.Height + 70;
        }

        messageLabel.Location = new Point((Width - messageLabel.Width) / 2, 60);
        // With one button, centring uses only its width: a 75-wide button on a 300-wide form lands
        // at x = 112.
        okButton.Location = new Point((Width - okButton.Width) / 2, 60 + messageLabel.Height + 10);


        Controls.Add(messageLabel);
        Controls.Add(okButton);
        Controls.Add(cancelButton);
    }

    private void panel_MouseDown(object sender, MouseEventArgs e)
    {
        // A press on a maximized form is ignored and leaves moving unchanged, so no drag starts.
        if (this.WindowState == FormWindowState.Maximized)
            return;
        oldMousePosition = e.Location;
        moving = true;
    }
    private void panel_MouseUp(object sender, MouseEventArgs e)
    {
        moving = false;
    }
    private void panel_MouseMove(object sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left && moving)
        {
            // While the left button is held, the cursor's offset from the press point is added to
            // the form's location. Because the form then moves under the cursor, the next event is
            // again measured from the same press point, so the offsets do not accumulate.
            Point delta = new Point(e.Location.X - oldMousePosition.X,
                e.Location.Y - oldMousePosition.Y);
            this.Location += new Size(delta);
        }
    }

    /// <summary>
    /// Shows the highlighted close image while the cursor is over the button; MouseLeave below
    /// restores the normal image.
    /// </summary>
    private void closeButton_MouseEnter(object sender, EventArgs e)
    {
        (sender as Button).BackgroundImage = Resources.操作键_删除鼠标选中_2x;
    }

    private void closeButton_MouseLeave(object sender, EventArgs e)
    {
        (sender as Button).BackgroundImage = Resources.操作键_删除_2x;
    }
}
