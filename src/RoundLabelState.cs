namespace 防盗编程器
{
    /// <summary>
    /// K513CLabel选中的方位
    /// </summary>
    public enum RoundLabelState
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,
        /// <summary>
        /// Left
        /// </summary>
        Left = 1,
        /// <summary>
        /// Right
        /// </summary>
        Right = 2,
        /// <summary>
        /// Top
        /// </summary>
        Top = 3,
        /// <summary>
        /// Bottom
        /// </summary>
        Bottom = 4
    }
}
