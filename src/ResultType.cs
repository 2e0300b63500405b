namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// 미션 결과
    /// </summary>
    public enum ResultType
    {
        Success, Fail
    }
}
