/// <summary>
/// The ghost ship's look; while it is on MovePlayer lets the ship pass through obstacles.
/// </summary>
public class PlayerGhostShip : PlayerPowerUpEffect {
}
