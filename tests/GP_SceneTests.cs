/*
 * Walks each scene through GP_TestPlayer: a test loads a scene, clicks or types with Command,
 * sends packets, lets the engine run, and checks the active scene, shown objects, sprite names or
 * the position. Until waits up to the given seconds for a condition and reports whether it held.
 * The port test needs socat, and the version test serves a version through ServeVersion.
 */
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;
using static Allavex.BlockCoding.BrainBlockMode.Tests.GP_TestPlayer;

namespace Allavex.BlockCoding.BrainBlockMode.Tests
{
    /// <summary>
    /// What each scene does, through the scenes of example/ and the scripts of src/. Packets go
    /// through GP_BrainBlockManager as the port's lines do; moves take 2.5 s, as the character plays
    /// them.
    /// Cells (column, row) sit at x = (column - 1.5) * 128, y = -(row - 1.5) * 128.
    /// </summary>
    public class GP_SceneTests
    {
        [Fact]
        public void LobbyButtonsOpenTutorialSelectAStepAndQuit()
        {
            Load("Lobby");
            Command("click TutorialButton");
            Assert.Equal("Tutorial Select", Scene());
            Load("Lobby");
            Command("click StepButton3");
            Assert.Equal("Step 3", Scene());
            Load("Lobby");
            Command("click ExitButton");
            Assert.True(Engine.IsQuitting);
        }

        [Fact]
        public void LanguageChoiceShowsInTutorial1Image()
        {
            // Each language button is paired with the Tutorial 1 sprite it should lead to, which
            // is checked after a fresh load of Tutorial 1.
            foreach ((string button, string sprite) in new[] { ("EnglishButton", "DeviceCheckEnglish"), ("KoreanButton", "DeviceCheckKorean") })
            {
                Load("Lobby");
                Command("click LanguageSettingButton");
                Assert.True(Shown("LanguageSetting"));
                Command("click " + button);
                Assert.False(Shown("LanguageSetting"));
                Load("Tutorial 1");
                Assert.Equal(sprite, Sprite("DeviceCheckImage"));
            }
        }

        [Fact]
        public void PortPanelConnectsToTheDeviceAndItsLinesMoveTheCharacter()
        {
            // socat joins two pseudo-terminals, so bytes written to the device link come out of
            // the -port link, which the game is told to open.
            string device = Path.Combine(Folder, "brainblock");
            using Process socat = Process.Start("socat", $"pty,raw,echo=0,link={device} pty,raw,echo=0,link={device}-port");
            try
            {
                // socat makes the links shortly after it starts, so the test waits up to 5 s for
                // both.
                Assert.True(Until(() => File.Exists(device) && File.Exists(device + "-port"), 5));
                Load("Lobby");
                Command("click PortSettingButton");
                Command($"type PortNameInput {device}-port");
                Command("click ConnectButton");
                Assert.False(Shown("PortController"));
                Load("Character Control");
                // A line may come in two parts.
                File.AppendAllText(device, "Right\nFro");
                // The 1.5 s run lets the full Right line and the partial "Fro" be read before the
                // rest of Front arrives.
                Engine.Run(1.5f);
                File.AppendAllText(device, "nt\n");
                // (-64, 192) is column 1, row 0 by the cell layout.
                Assert.True(Until(() => Position() == "(-64, 192)", 4));
            }
            finally
            {
                // Runs even after a failed assertion: it connects again with nothing typed into
                // PortNameInput, then kills socat.
                Load("Lobby");
                Command("click PortSettingButton");
                Command("type PortNameInput");
                Command("click ConnectButton");
                socat.Kill();
            }
        }

        [Fact]
        public void TutorialSelectButtonsOpenEachTutorialAndReturnToLobby()
        {
            for (int i = 1; i <= 3; i++)
            {
                Load("Tutorial Select");
                Command("click TutorialButton" + i);
                Assert.Equal("Tutorial " + i, Scene());
            }
            Load("Tutorial Select");
            Command("click LobbyButton");
            Assert.Equal("Lobby", Scene());
        }

        [Theory]
        [InlineData("Tutorial 1")]
        [InlineData("Tutorial 2")]
        public void PagedTutorialTurnsPagesAndClosesToTutorialSelect(string scene)
        {
            Load(scene);
            Assert.True(Shown("Page1"));
            Assert.False(Shown("PrevButton"));
            Command("click NextButton");
            Assert.True(Shown("Page2") && !Shown("Page1") && Shown("PrevButton"));
            if (scene == "Tutorial 1")
            {
                // On Tutorial 1's second page, AnimationImage2 replaces AnimationImage1 within 2
                // s.
                Assert.True(Until(() => Shown("AnimationImage2") && !Shown("AnimationImage1"), 2));
            }
            Command("click PrevButton");
            Assert.True(Shown("Page1") && !Shown("Page2"));
            Command("click NextButton");
            Command("click NextButton");
            Assert.True(Shown("Page3") && !Shown("ClosePopup"));
            Command("click NextButton");
            // There are three pages: Next on Page3 opens ClosePopup instead, and its CloseButton
            // returns to Tutorial Select.
            Assert.True(Shown("ClosePopup"));
            Command("click CloseButton");
            Assert.Equal("Tutorial Select", Scene());
        }

        [Fact]
        public void Tutorial3WrongTurnShowsTheFailBubble()
        {
            Load("Tutorial 3");
            Packet("Left", 0.1f);
            Assert.True(Shown("BubbleText1_1"));
            Assert.False(Shown("NextButton"));
        }

        [Fact]
        public void Tutorial3RightPathReachesTheSuccessBubble()
        {
            Load("Tutorial 3");
            // 2.7 s covers the 2.5 s move, after which NextButton appears on page 1.
            Packet("Front", 2.7f);
            Assert.True(Shown("NextButton"));
            Command("click NextButton");
            Assert.True(Shown("Page2"));
            // On page 2, Right and then Front lead to BubbleText2_2 within 4 s.
            Packet("Right", 1.2f);
            Packet("Front", 0.1f);
            Assert.True(Until(() => Shown("BubbleText2_2"), 4));
            Assert.True(Shown("NextButton"));
        }

        [Fact]
        public void CharacterControlJudgesOnlyTheFirstMove()
        {
            Load("Character Control");
            Packet("Front", 0.1f);
            Packet("Left", 0.1f);
            // After a Front first move, a following Left brings no Description1. A Left first move
            // does, and brings no NextButton.
            Assert.False(Shown("Description1"));
            Load("Character Control");
            Packet("Left", 0.1f);
            Assert.True(Shown("Description1"));
            Assert.False(Shown("NextButton"));
        }

        [Fact]
        public void CharacterDoesNotEnterABlockedCell()
        {
            Load("Step 1");
            Packet("Right", 1.2f);
            Packet("Front", 2.7f);
            // (-192, 192) is column 0, row 0: the character turned to face right but did not move
            // into the blocked cell.
            Assert.Equal("(-192, 192)", Position());
            Assert.Equal("RightCharacter", Sprite("Character"));
        }

        [Fact]
        public void Step1SucceedsOnTheDestination()
        {
            Load("Step 1");
            Packet("Front", 2.7f);
            Packet("Right", 1.2f);
            Packet("Front", 0.1f);
            Assert.True(Until(() => Shown("SuccessPopup"), 5));
            // (-64, 64) is column 1, row 1, reached by Front, Right, Front from column 0, row 0.
            Assert.True(Until(() => Position() == "(-64, 64)", 1));
            Assert.False(Shown("FailPopup"));
        }

        [Fact]
        public void Step1FailsWhenThePacketsStopShortAndThenIgnoresPackets()
        {
            Load("Step 1");
            Packet("Front", 0.1f);
            Assert.True(Until(() => Shown("FailPopup"), 6));
            // Once FailPopup shows, the step ignores packets, so Right leaves the sprite as
            // FrontCharacter.
            Packet("Right", 1.3f);
            Assert.Equal("FrontCharacter", Sprite("Character"));
        }

        [Fact]
        public void Step1ShowsTheMissionPopupOnTheFirstVisitOnly()
        {
            // Clearing IsMissionView[0] makes the next Step 1 load show MissionPopup. After the
            // popup is closed, a reload shows none.
            GP_BrainBlockManager.Instance.IsMissionView[0] = false;
            Load("Step 1");
            Assert.True(Shown("MissionPopup"));
            Command("click MissionCloseButton");
            Assert.False(Shown("MissionPopup"));
            Load("Step 1");
            Assert.False(Shown("MissionPopup"));
        }

        [Fact]
        public void Step2FailsWhenTheStopoverIsSkipped()
        {
            Load("Step 2");
            Packet("Right", 1.2f);
            Packet("Front", 2.7f);
            Packet("Left", 1.2f);
            Packet("Front", 0.1f);
            Assert.True(Until(() => Shown("FailPopup"), 5));
            // The character still ends on column 1, row 1, (-64, 64); skipping the stopover is
            // what fails.
            Assert.True(Until(() => Position() == "(-64, 64)", 1));
        }

        [Fact]
        public void Step3StartsFacingRight()
        {
            Load("Step 3");
            Engine.Run(1.3f);
            Assert.Equal("RightCharacter", Sprite("Character"));
            Assert.True(Shown("RightEye") && !Shown("FrontEye"));
        }

        [Fact]
        public void Step4SucceedsWithTwoColoursAfterTheStopoverAndDestination()
        {
            Load("Step 4");
            Packet("Front", 2.7f);
            Packet("Right", 1.2f);
            Packet("Front", 2.7f);
            Packet("Color 1", 0.1f);
            // One colour is not enough: SuccessPopup waits for the second colour packet.
            Assert.False(Shown("SuccessPopup"));
            Packet("Color 2", 0.1f);
            Assert.True(Until(() => Shown("SuccessPopup"), 7));
        }

        [Fact]
        public void Step5FailsWhenTheCharacterDoesNotCross()
        {
            Load("Step 5");
            Packet("Front", 6f);
            Assert.Equal("StartCrosswalk", Sprite("Crosswalk"));
            Assert.True(Until(() => Shown("FailPopup"), 6));
        }

        [Fact]
        public void VersionCheckOffersTheUpdaterOnlyWhenTheServerHasANewerVersion()
        {
            // A failed request (here a 404) offers no update.
            foreach ((string version, string path) in new[] { ("1", ""), ("2", "/missing"), ("2", "") })
            {
                // Only ("2", "") expects NotifyPopup. ("1", "") serves no newer version, and ("2",
                // "/missing") appends a path to VersionHost.
                ServeVersion(version);
                System.Environment.SetEnvironmentVariable("VERSION_API_HOST", VersionHost + path);
                // Destroys the Managers object in a short run, so the Lobby load that follows
                // starts without the previous case's managers.
                Engine.Run(0.05f, () => Object.Destroy(GP_Player.Find("Managers")));
                Load("Lobby");
                // In the two cases without a popup, Until waits the full 3 s and gives false,
                // matching the expected false.
                Assert.Equal(version == "2" && path == "", Until(() => Shown("NotifyPopup"), 3));
            }
            // The last case left NotifyPopup shown. RightButton closes it, and an updated file
            // then appears in Folder within 5 s.
            Command("click RightButton");
            Assert.False(Shown("NotifyPopup"));
            Assert.True(Until(() => File.Exists(Path.Combine(Folder, "updated")), 5));
        }
    }
}
