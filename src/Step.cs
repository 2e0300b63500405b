namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// 단계 미션과 튜토리얼
    /// </summary>
    public enum Step
    {
        Step1, Step2, Step3, Step4, Step5, Tutorial1, Tutorial2, Tutorial3
    }
}
