namespace 防盗编程器
{
    /// <summary>
    /// 控件状态枚举
    /// </summary>
    public enum ControlPanelState
    {
        /// <summary>
        /// 鼠标滑过状态。
        /// </summary>
        Hover = 0,
        /// <summary>
        /// 鼠标常规状态。
        /// </summary>
        Normal = 1,
        /// <summary>
        /// 按下状态。
        /// </summary>
        Pressed = 2,
    }
}
