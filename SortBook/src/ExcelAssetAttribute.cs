using System;

using Object = UnityEngine.Object;
using UnityEngine;

#if UNITY_EDITOR && !RELEASE
using UnityEditor.Callbacks;
#endif

/// <summary>
/// 用于标记一个Excel资源。
/// 
/// 标记可以设置以下属性：
/// ExcelName - Excel资源名称
/// AssetPath - Unity资源路径（ScriptObject类型）
/// LogOnImport - true 时记录导入该资源文件的日志
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public class ExcelAssetAttribute : Attribute
{
    /// <summary> 
    /// 资源文件导出路径
    /// </summary>
    public string AssetPath {get;set;}
    /// <summary>
    /// Excel资源名称
    /// </summary>
    public string ExcelName {get;set;}
    /// <summary>
    /// 是否记录导入该类型 Excel 的日志
    /// </summary>
    public bool LogOnImport {get;set;}
}
