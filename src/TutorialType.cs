namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// 튜토리얼 종류 (Default: 페이지만 넘기는 튜토리얼)
    /// </summary>
    public enum TutorialType
    {
        Default, CharacterControl
    }
}
