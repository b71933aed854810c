/*
 * Holds the layer numbers and the drop-through stick dead zone, shared by other scripts through a
 * scene singleton.
 */
using UnityEngine;

public class Constants : SingletonMonoBehaviour<Constants>
{
	public int PlayerLayer = 8;
	public int EnemyLayer = 9;
	public int OneWayPlatformLayer = 10;
	public int WallLayer = 11;

    public int MixerAttractedEnemy = 14;

	public float DropThroughDeadZone = 0.3f;
}
