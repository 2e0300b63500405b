using Xunit;
using static Allavex.BlockCoding.BrainBlockMode.Tests.GP_TestPlayer;

namespace Allavex.BlockCoding.BrainBlockMode.Tests
{
    /// <summary>
    /// The rules the jobs rest on: the character's moves and eye colours, and the manager's packets.
    /// </summary>
    public class GP_RuleTests
    {
        [Fact]
        public void Tutorial3MovesGoTheWayTheCharacterFaces()
        {
            Load("Tutorial 3");
            foreach (string packet in new[] { "Front", "Right", "Front", "Front" })
            {
                Packet(packet, 0.05f);
            }
            Assert.True(Until(() => Position() == "(64, 64)", 4), Position());
        }

        [Fact]
        public void NewEyeColourHidesThePreviousOne()
        {
            Load("Character Control");
            Packet("Color 2", 0.05f);
            Packet("Color 1", 0.05f);
            Assert.True(Shown("FrontEyeColor1") && !Shown("FrontEyeColor2"));
            Packet("Color 0", 0.05f);
            Assert.False(Shown("FrontEyeColor0") || Shown("FrontEyeColor1"));
        }

        [Fact]
        public void UnknownPacketsAreIgnored()
        {
            Load("Step 1");
            foreach (string packet in new[] { "Up", "front", "1", "Color", "Color x" })
            {
                Packet(packet, 0.05f);
            }
            Assert.False(GP_BrainBlockManager.Instance.IsGameStart);
            Packet("Color 1", 0.05f);
            Assert.True(GP_BrainBlockManager.Instance.IsGameStart);
        }

        [Fact]
        public void LoadingAStepStopsThePendingTimeOut()
        {
            Load("Step 1");
            Packet("Front", 0.1f);
            Load("Step 1");
            UnityEngine.Engine.Run(4.5f);
            Assert.False(Shown("FailPopup"));
        }
    }
}
