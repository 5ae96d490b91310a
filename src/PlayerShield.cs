/// <summary>
/// The shield's look; MovePlayer breaks it on the first obstacle hit.
/// </summary>
public class PlayerShield : PlayerPowerUpEffect {
}
