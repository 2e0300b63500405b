namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// BrainBlock 방향 블록
    /// </summary>
    public enum Direction
    {
        Front, Back, Right, Left
    }
}
