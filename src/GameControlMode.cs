/// <summary>
/// Selects which control scheme the game uses: touch or accelerometer.
/// </summary>
public enum GameControlMode
{
	TouchMode,
	AccelerometerMode
}
