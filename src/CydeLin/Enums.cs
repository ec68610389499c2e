/*
 * Declares shared enumerations for image fitting, anchoring, message kinds, loading, menu and
 * transfer states, feature locks, popups, file save and zip steps, and data constraints. None
 * holds logic. Several pin explicit values, so reordering members does not change the integers
 * they stand for.
 */
using UnityEngine;

//使图片填充整个框还是按比率大小填充
public enum Options
{
    Crop,
    Resize
}

public enum RectOptions
{
    Center,
    BottomRight,
    TopRight,
    BottomLeft,
    TopLeft,
    /// <summary>
    /// Custom is set to 9, leaving 5 through 8 unused; casting those integers yields values that
    /// match no named member.
    /// </summary>
    Custom = 9
}


public enum MsgTypeEnum
{
    Str = 0,
    Picture = 1,
    /// <summary>
    /// Count is itself a member, equal to 2, which is the number of message kinds above it.
    /// </summary>
    Count = 2
}

public enum LoadingJobStatus
{
    /// <summary>
    /// Numbering starts at 1, so default(LoadingJobStatus), which is 0, is not a named member.
    /// </summary>
    DownloadOver = 1,
    HttpOver = 2,
    HttpTimeover = 3,
    HttpError = 4
}

public enum MainMenuStatus
{
    Show = 1,
    Hide = 2,
    Destroy = 3
}

public enum STATE
{
    INIT = 0,
    RIGHT = 1,
    WRONG = 2
}

public enum UploadAndDownloadStatus
{
    /// <summary>
    /// NONE is 1, not 0, so a field that is never assigned holds 0 rather than NONE.
    /// </summary>
    NONE = 1,
    UploadStart = 2,
    Uploading = 3,
    UploadError = 4,
    UploadOver = 5,
    UploadTimeOut = 6,
    DownloadStart = 7,
    Downloading = 8,
    DownloadError = 9,
    DownloadTimeOut = 10,
    DownloadSaved = 11,
    DownloadOver = 12
}

namespace CydeLin
{
    /// <summary>
    /// The names repeat those in LoadingJobStatus but sit two higher, because Start and Over take 1
    /// and 2; converting between the two enums by integer does not match like names.
    /// </summary>
    public enum AssetBundleInitalStatus
    {
        Start = 1,
        Over = 2,
        DownloadOver = 3,
        HttpOver = 4,
        HttpTimeover = 5,
        HttpError = 6
    }
}

namespace ElroLin
{
    /// <summary>
    /// the locked reason for applying menu items.
    /// </summary>
    public enum LOCKTYPE
    {
        /// <summary>
        /// No explicit values are given, so FREE is 0 and is the default.
        /// </summary>
        FREE,   //可以随时使用
        LOGIN,          //用户登陆可以使用
        LIMITFREE,   //限时间段内免费使用
        BUYORSUBSCRIBE   //付费使用，包括：购买(pay once)与订阅(one time in a period)
    }


    internal enum LoadingTipStatus
    {
        None = 0,
        WaitRelease = 1,
        WaitLoad = 2,
        Loaded=3        
    }

    internal enum PurchaseStatus
    {
        None = 0,
        Purchased = 1
    }

    public enum PopUpType
    {
        Ok = 1,
        YesAndNo = 2
    }

    public enum PopUpYNType
    {
        Yes = 1,
        No = 2
    }

    public enum FileSaveZipStatus
    {
        SaveStart = 1,
        Save = 2,
        SaveOver = 3,
        SaveTimeOut = 4,
        CompressStart = 5,
        Compress = 6,
        CompressError = 7,
        CompressOver = 8,
        DecompressStart = 9,
        Decompress = 10,
        DecompressError = 11,
        DecompressOver = 12
    }

    #region data system

    /// <summary>
    /// 数据枚举
    /// </summary>
    public enum DataConstraints
    {
        NOTNULL = 0,//非空约束    
        /// <summary>
        /// 标记为"主键约束"
        /// </summary>
        PK = 1,
        /// <summary>
        /// 标记为"外键约束"
        /// </summary>
        FK = 2,
        /// <summary>
        /// 标记为"自动增长"
        /// </summary>
        AI = 3,
        //唯一约束
        UNIQUE = 4
    }

    /// <summary>
    /// 书本更新状态
    /// </summary>
    public enum BookDownloadStatus
    {
        /// <summary>
        /// Values are implicit from 0, so Download is the default and NONE is 5.
        /// </summary>
        Download, //没有下载
        UnDownload, //还没下载
        Update, //服务器已经更新
        MajorUpdate, //服务器主更新  (大更新需要下载整本书)
        MinorUpdate,//服务器次更新  (小更新只需要更新到还没有更新的 Unit) 
        NONE
    }

    #endregion




}
