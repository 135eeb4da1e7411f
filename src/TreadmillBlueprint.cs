/*
 * Holds the current BlueprintData and a generator chosen from its bTheme. Lane requests go to that
 * generator, so ResetWorld or SetNewTheme must run before GenerateNextLane or GetStartingLane.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreadmillBlueprint 
{
	BlueprintData bpData;
	BlueprintGenAbs generator;

	public List<LaneBlueprint> GenerateNextLane()
	{
		return generator.GenerateNextLaneBlueprint();
	}

	public void ResetWorld()
	{
		// Takes the pool's active blueprint, which is null until WorldObjectPool.SwitchBlueprint
		// has run.
		bpData = WorldObjectPool.Instance.GetActiveBlueprint();

		generator = GetGeneratorTheme();
		generator.SetBPData(bpData);
	}

	public void SetNewTheme(BlueprintData bd)
	{
		this.bpData = bd;
		generator = GetGeneratorTheme();
		generator.SetBPData(bd);
	}

	public List<LaneBlueprint> GetStartingLane()
	{
		return generator.GetStartingLane();
	}

	BlueprintGenAbs GetGeneratorTheme()
	{
		switch(bpData.bTheme){
			case BlueprintTheme.Forest:
				return new WorldTheme.Forest();
			case BlueprintTheme.Village:
				return new WorldTheme.Village();
			// Any theme other than Forest or Village gets the Forest generator.
			default:
				return new WorldTheme.Forest();
		}
	}
}
