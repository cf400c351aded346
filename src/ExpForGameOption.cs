using UnityEngine;

/// <summary>
/// 游戏得到经验选项
/// </summary>
[System.Serializable]
public class ExpForGameOption
{
    /// <summary>
    /// 得到的经验
    /// </summary>
    public ExpForGame gainExp;

    /// <summary>
    /// 总计的经验
    /// </summary>
    public ExpForGame totalExp;

    /// <summary>
    /// Empty constructor leaves both fields null until assigned; Unity serialization may fill them.
    /// </summary>
    public ExpForGameOption()
    {
       
    }
}
