namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// 언어
    /// </summary>
    public enum Language
    {
        Korean, English
    }
}
