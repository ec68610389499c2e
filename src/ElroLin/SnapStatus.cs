using UnityEngine;
using UnityEngine.UI;
using ElroLin;

namespace ElroLin
{
    /// <summary>
    /// NoTargetSet is 0, so a default SnapStatus means no snap runs. The other states follow their
    /// numeric order.
    /// </summary>
    public enum SnapStatus
    {
        /// <summary>
        /// 没有目标,不执行
        /// </summary>
        NoTargetSet = 0,

        //start: TargetHasSet -> SnapMoving -> SnapMoveFinish : end
        /// <summary>
        /// 有目标点, 等待滚动达到静态要求 
        /// </summary>
        TargetHasSet = 1,

        /// <summary>
        /// 到达设定点
        /// </summary>
        SnapMoving = 2,

        /// <summary>
        /// 移动完成
        /// </summary>
        SnapMoveFinish = 3,

    } 

}
