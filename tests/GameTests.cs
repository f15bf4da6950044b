// The jobs, played through the example.
using UnityEngine;
using Xunit;
using static Example;

public class GameTests {
  // each test starts in a new game
  public GameTests() {
    BuildScene();
    Play("new");
  }

  [Fact]
  public void OpenStopsTimeUnderTheMenu() {
    BuildScene();
    Assert.True(Time.timeScale == 0 && GameObject.Find("Menu"));
    Assert.StartsWith("NoGame", Play("0"));
  }

  [Fact]
  public void NewGameRestoresTheFightersOnTheirStarts() {
    Play("VerticalB=1 FireB 10");
    Find<Fighter>("FighterB").Hurt(10);
    Play("new");
    Assert.Matches(@"^Running """" \| A \(-8.0, 0.0\) 180 1.00 \| B \(8.0, 0.0\) 0 1.00 \| asteroids 3 3( 3)? \| bullets 0$", Play("1"));
  }
}
