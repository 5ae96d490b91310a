/// <summary>
/// The energy sphere's look around the ship.
/// </summary>
public class PlayerEnergySphere : PlayerPowerUpEffect {
}
