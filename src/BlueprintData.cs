/*
 * A ScriptableObject asset for one treadmill blueprint: lane and obstacle resource names, a theme,
 * integer weights per lane kind and a bridge length cap.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BlueprintData", menuName = "Gameplay/TreadmillBlueprint")]
public class BlueprintData : ScriptableObject
{
    public string[] laneResources;
    public string[] obstacleResources;

    public BlueprintTheme bTheme;

    public int emptyLaneWeight = 7;
    public int cliffLaneWeight = 3;
    public int jumpLaneWeight = 1;
    public int bridgeLaneWeight = 2;
    public int maxBridgeLength = 1;
}
