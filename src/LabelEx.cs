using System.Windows.Forms;

/// <summary>
/// CustomMessageBox 的消息标签
/// </summary>
public class LabelEx : Label
{
}
