namespace ElroLin
{
    /// <summary>
    /// 排序行列 FUI 方式
    /// </summary>
    public enum ListItemArrangeType
    {
        /// <summary>
        /// Only the first value is explicit and the rest count up from zero.
        /// </summary>
        TopToBottom = 0,    //Top To Bottom
        BottomToTop,        //Bottom To Top
        LeftToRight,        //Left To Right
        RightToLeft         //Right To Left
    }
}
