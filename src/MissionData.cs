using System;

namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// 미션 데이터 (GP_MainStep의 Inspector 값, 읽는 곳 없음)
    /// </summary>
    [Serializable]
    public class MissionData
    {
    }
}
