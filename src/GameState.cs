/// <summary>
/// The states the game can be in, from main menu to game over.
/// </summary>
public enum GameState
{
    MainMenu,
    Gameplay,
    Paused,
    Upgrade,
    GameOver
}
