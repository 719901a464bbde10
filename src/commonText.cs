namespace 防盗编程器
{
    /// <summary>
    /// 各窗口共用的文本
    /// </summary>
    public static class commonText
    {
        // 主界面标题, SetLanText 设置
        public static string mainFormTitle = "";
    }
}
