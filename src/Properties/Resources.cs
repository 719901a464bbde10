using System.Drawing;

namespace 防盗编程器.Properties
{
    /// <summary>
    /// 窗口按钮的图片. The art is missing: each is a blank (transparent) placeholder.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank()
        {
            return new Bitmap(24, 24);
        }

        internal static Bitmap 操作键_删除_2x { get { return Blank(); } }
        internal static Bitmap 操作键_删除鼠标选中_2x { get { return Blank(); } }
        internal static Bitmap 操作键_隐藏_2x { get { return Blank(); } }
        internal static Bitmap 操作键_隐藏鼠标选中_2x { get { return Blank(); } }
        internal static Bitmap 操作键_放大_2x { get { return Blank(); } }
        internal static Bitmap 操作键_缩小鼠标选中_2x { get { return Blank(); } }
    }
}
