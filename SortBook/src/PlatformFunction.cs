using UnityEngine;

public class PlatformFunction
{
    #region Inteface
    #region Service
    /// <summary>
    /// 一定时间的震动
    /// </summary>
    public static void Vibrate(string msg)
    {
    }
    #endregion
    #region GameCenter

    /// <summary>
    /// 登录
    /// </summary>
    public static void GameCenterLogin()
    {
    }

    /// <summary>
    /// 上传分数
    /// </summary>
    public static void SendScore(int score, string rankName)
    {
    }

    /// <summary>
    /// 显示排行
    /// </summary>
    public static void ShowRank(string rankName)
    {
    }
    #endregion GameCenter


    #region iCloud   
    /// <summary>
    /// 存储数据
    /// </summary>
    public static void SaveiCloud(string data, string key)
    {
    }

    /// <summary>
    /// 读取数据
    /// </summary>
    public static string ReadiCloud(string key)
    {
        return "";
    }
    #endregion iCloud

    #region iOS Notificaiton


    /// <summary>
    /// 设置本地推送
    /// </summary>
    /// <param name="notification_id">推送id</param>
    /// <param name="title">标题</param>
    /// <param name="body">内容</param>
    /// <param name="fireDate">第一次出发时间</param>
    /// <param name="repeatUnit">循环时间单位 >0 [300s] >1 [900s]  =0 单次</param>
    public static void SetLocalNotification(string notification_id, string title, string body, string fireDate, int repeatUnit)
    {

    }

    /// <summary>
    /// 查询通知是否已安排
    /// </summary>
    /// <param name="notificationId">通知id</param>
    /// <returns>是否已安排</returns>
    public static bool HasNotificationByID(string notificationId)
    {
        return false;
    }

    /// <summary>
    /// 取消指定通知
    /// </summary>
    /// <param name="notificationId">通知id</param>
    public static void CancelNotification(string notificationId)
    {
    }

    /// <summary>
    /// 取消所有通知
    /// </summary>
    public static void CancelAllNotification()
    {

    }
    #endregion iOS Notificaiton

    /// <summary>
    /// Register remote notification
    /// </summary>
    public static void RegisterRemoteNotification()
    {
    }

    /// <summary>
    /// 请求苹果内部评分
    /// </summary>
    public static void RequestReview()
    {

    }

    public static void OpenURL(string _url)
    {
        Application.OpenURL(_url);
    }
    #endregion
}
