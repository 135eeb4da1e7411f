using System.Collections.Generic;
using UnityEngine;

// Responsible for blueprint generation. It is used by level builder to 
// create level in the game.
public abstract class BlueprintGenAbs
{
    protected BlueprintData bpData;
    List<LaneBlueprint> laneBlueprint = new List<LaneBlueprint>();

    /// <summary>
    /// generate next lane.
    /// </summary>
    /// <returns></returns>
    public List<LaneBlueprint> GenerateNextLaneBlueprint()
    {
        // The same list instance is reused and cleared on every call, so callers must copy it
        // before calling again.
        laneBlueprint.Clear();
        GenerateLane(laneBlueprint, GetLaneTypeFromSeed());
        return laneBlueprint;
    }

    /// <summary>
    /// blueprint generation is according to bp data.
    /// </summary>
    /// <param name="bd"></param>
    public void SetBPData(BlueprintData bd)
    {
        bpData = bd;
    }

    /// <summary>
    /// lane general function that will generate different types of lane.
    /// bridge, primary, cliff, jump, etc.
    /// This function add all the required blueprints to generate said lane into the 
    /// blueprint inputed.
    /// </summary>
    /// <param name="laneBlueprint"></param>
    /// <param name="nextLane"></param>
    protected abstract void GenerateLane(List<LaneBlueprint> laneBlueprint, LaneType nextLane);

    public abstract List<LaneBlueprint> GetStartingLane();

    protected LanePosition GetRandomLanePosition()
    {
        // max 3 so that it won't include LanePosition.All
        var r = UnityEngine.Random.Range(0, 3);
        switch (r)
        {
            case 0:
                return LanePosition.Left;
            case 1:
                return LanePosition.Mid;
            case 2:
                return LanePosition.Right;
            default:
                return LanePosition.Left;
        }
    }

    /// <summary>
    /// Get lane type according to weight given in BlueprintData.
    /// </summary>
    /// <returns></returns>
    protected LaneType GetLaneTypeFromSeed()
    {
        var totalwt = bpData.emptyLaneWeight + bpData.bridgeLaneWeight + bpData.cliffLaneWeight + bpData.jumpLaneWeight;
        // Integer Range is exclusive at the top, giving 0 to totalwt-1; with weights 3, 1, 1, 1 a
        // roll of 0-2 is Primary, 3 Bridge, 4 Cliff, 5 Jump. A weight of 0 removes that type, and
        // an all-zero total always gives Primary.
        var rand = UnityEngine.Random.Range(0, totalwt);
        if (rand < bpData.emptyLaneWeight)
        {
            return LaneType.Primary;
        }
        else if (rand < (bpData.emptyLaneWeight + bpData.bridgeLaneWeight))
        {
            return LaneType.Bridge;
        }
        else if (rand < (bpData.emptyLaneWeight + bpData.bridgeLaneWeight + bpData.cliffLaneWeight))
        {
            return LaneType.Cliff;
        }
        return LaneType.Jump;
    }
}

// Blueprint information for a single lane
public struct LaneBlueprint
{
    public LaneType lType;          // jump, primary, cliff, bridge, etc
    public LanePosition lPos;
    public BlueprintTheme lTheme;   // forest, village, etc

    public int lSpec; // special flags

    public LaneBlueprint(LaneType lType, LaneSpecial laneSpecial, BlueprintTheme lTheme)
    {
        this.lType = lType;
        // Without a position the blueprint asks for a lane covering all positions.
        lPos = LanePosition.All;
        lSpec = (int)laneSpecial;
        this.lTheme = lTheme;
    }

    public LaneBlueprint(LaneType lType, LanePosition lPos, LaneSpecial laneSpecial, BlueprintTheme lTheme)
    {
        this.lType = lType;
        this.lPos = lPos;
        lSpec = (int)laneSpecial;
        this.lTheme = lTheme;
    }

    /// <summary>
    /// Replaces the whole flag set and returns a copy, because the struct is a value type.
    /// </summary>
    public LaneBlueprint SetSpecial(int special)
    {
        lSpec = special;
        return this;
    }

    public static LaneBlueprint GetDefault()
    {
        return new LaneBlueprint(LaneType.Primary, LanePosition.All, LaneSpecial.None, BlueprintTheme.Forest);
    }
}
