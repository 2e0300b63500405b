/*
 * Drives one scene at a time through GP_TestPlayer: it loads the scene, sends text packets with a
 * number of seconds given for each, and checks the position, the shown objects or IsGameStart.
 * Several tests time a reload against the 3 s time-out and the result wait that follows it.
 */
using Xunit;
using static Allavex.BlockCoding.BrainBlockMode.Tests.GP_TestPlayer;

namespace Allavex.BlockCoding.BrainBlockMode.Tests
{
    /// <summary>
    /// Edge cases of the character's moves and eye colours, and of the manager's packets.
    /// </summary>
    public class GP_EdgeCaseTests
    {
        [Fact]
        public void Tutorial3MovesGoTheWayTheCharacterFaces()
        {
            Load("Tutorial 3");
            foreach (string packet in new[] { "Front", "Right", "Front", "Front" })
            {
                Packet(packet, 0.05f);
            }
            // (64, 64) is column 2, row 1 by the layout x = (column - 1.5) * 128, y = -(row - 1.5)
            // * 128.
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
            // 0.1 s plus 4.5 s runs past both the 3 s time-out and the 1 s result wait after it,
            // so a missing FailPopup shows the reload cancelled them.
            UnityEngine.Engine.Run(4.5f);
            Assert.False(Shown("FailPopup"));
        }

        [Theory]
        [InlineData("Step 1", 3.5f, 1f)]
        [InlineData("Step 4", 5f, 3.5f)]
        public void LoadingAStepWhileTheResultWaitsDropsThatResult(string scene, float beforeLoad, float afterLoad)
        {
            // The time-out comes 3 s after the packet; the result then waits 1 s (Step 4: 5 s).
            Load(scene);
            Packet("Front", beforeLoad);
            Load(scene);
            // In Step 1 the reload comes at 3.5 s, inside the 3–4 s wait, and 1 s more passes the
            // 4 s mark. In Step 4 the reload comes at 5 s, inside 3–8 s, and 3.5 s more passes 8
            // s.
            UnityEngine.Engine.Run(afterLoad);
            Packet("Front", 2.7f);
            // Column 0, row 1: the packet after the reload still moved the character.
            Assert.Equal("(-192, 64)", Position());
        }
    }
}
