using UnityEngine;
using UnityEngine.UI;
using ElroLin;
using TMPro;

/// <summary>
/// 自己需要扩展UI对应修改这个列表
/// </summary>
public enum DialogType
{
    /// <summary>
    /// Numbering starts at 1, so default(DialogType) is 0 and matches no member.
    /// </summary>
    Yes = 1,
    BigYes = 2,
    YesOrNo = 3,
    InputField = 4,
    FadeInOrOut = 5,        //透明渐入
    Wait = 6,               //转圈圈等待
    SWait = 7,              //在最前方黑幕
    Loading = 8,            //带百分比的加载
    LoadingScreen = 9,      //带百分比的加载 + 黑幕
    SelectTwo = 10,         //背景图示方式
    SelectThird = 11,
    Download = 12,
    YesAndDo = 13,          //yes and do action
    None = 14
}
