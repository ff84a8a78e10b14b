/*
 * Checks the first screen after a two-second start: the start view and its label, zero stars, the
 * map sections at their offsets, and role 1 on the first cannon.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheStartViewAndTheFirstMapWithTheChosenRoleOnTheFirstCannon()
    {
        using (GameRun game = new GameRun())
        {
            string screen = game.Play("wait 2", "screen");
            Assert.Contains("views: GameStartViewModule", screen);
            Assert.Contains("HANDLabel: Tap to play", screen);
            Assert.Contains("starNum: 0", screen);
            Assert.Contains("sections: map1@0, map2@15", screen);
            Assert.Contains("chosen role: 1 on Fristcannon", screen);
            Assert.Equal(1, game.Controller.selectScript.m_selectId);
        }
    }
}
