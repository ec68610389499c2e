namespace ElroLin
{
    /// <summary>
    /// 以Item位置左下角为原点,解析xy拉远
    /// <see cref="ListItemArrangeType"/>
    /// </summary>
    public enum ItemCornerEnum
    {
        /// <summary>
        /// LeftBottom is 0, so the default corner is the origin described above.
        /// </summary>
        LeftBottom = 0,
        LeftTop,
        RightTop,
        RightBottom
    }
}
