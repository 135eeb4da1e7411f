/*
 * Keeps a moving strip of lanes. TreadmillBlueprint supplies a queue of lane blueprints, and each
 * one is turned into a pooled LaneInfo placed 10 units past the last. Once more than visibleLanes
 * lanes are active, the oldest is hidden. RestartGame must run first, because it creates the lists
 * that the other methods use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class Treadmill : MonoBehaviour
{	
	int worldPosition;

	List<LaneInfo> activeLanes;
	List<LaneBlueprint> laneBlueprint;

	public int visibleLanes = 6;

	TreadmillBlueprint blueprintGenerator = new TreadmillBlueprint();

	public void RestartGame()
	{
		if(activeLanes == null){
			this.activeLanes = new List<LaneInfo>();
			this.laneBlueprint = new List<LaneBlueprint>();
		}else{
			ClearAllLanes();
		}
		// Starting at -1 puts the first lane at -10, the next at 0, then 10, 20 and so on.
		worldPosition = -1;
		blueprintGenerator.ResetWorld();
		SetInitialWorld();
	}

	public void SetNewTheme(BlueprintData bd)
	{
		blueprintGenerator.SetNewTheme(bd);
		// The new theme's starting lanes go behind any blueprints already queued.
		laneBlueprint.AddRange(blueprintGenerator.GetStartingLane());
	}

	void SetInitialWorld()
	{
		laneBlueprint.AddRange(blueprintGenerator.GetStartingLane());

		// Starting lanes get no obstacles or items. The starting list needs at least visibleLanes
		// entries, or the indexing below fails.
		for(int i=0; i < visibleLanes; i++){
			PlaceLanes(laneBlueprint[0], false);
			laneBlueprint.RemoveAt(0);
		}
	}

	public void ResetWorldPosition()
	{
		worldPosition = -1;
		// Lays out the active lanes again in list order, with the oldest at -10 and each later one
		// 10 units further on.
		activeLanes.ForEach(lane => {
			lane.SetNewPosition(this.worldPosition*10);
			this.worldPosition++;
		});
	}

	public void LoadNextLane()
	{
		// Refills the queue whenever fewer than visibleLanes blueprints remain, for example 5
		// queued with visibleLanes at 6.
		if(laneBlueprint.Count < visibleLanes){
			GenerateLaneBlueprint();
		}

		if(laneBlueprint.Count>0){
			PlaceLanes(laneBlueprint[0], true);
			laneBlueprint.RemoveAt(0);
		}
	}

#region Lanes
	void PlaceLanes(LaneBlueprint lt, bool setObstacle)
	{
		LaneInfo li = WorldObjectPool.Instance.GetLane(lt);
		// When no pooled lane matches the blueprint, any free pooled lane is used instead.
		if(li == null){
			li = WorldObjectPool.Instance.GetRandomFreeLane();
			Debug.Log("LANES NULL "+lt.lType+lt.lPos+lt.lSpec+lt.lTheme+" Not found/not enough pool");
		}

		AddLaneToFront(li);

		if(setObstacle) 
		{
			li.LoadObstaclesInLine();
			li.LoadLaneItems();
		}
		// Runs after the add, so the count is compared with one new lane already in the list.
		RemoveLaneBehind();
	}

	void AddLaneToFront(LaneInfo next)
	{
		next.ActivateLane();
		next.SetPosition(worldPosition*10);
		worldPosition++;
		activeLanes.Add(next);
	}

	void RemoveLaneBehind()
	{
		if(activeLanes.Count > visibleLanes){
			activeLanes[0].HideLane();
			activeLanes.RemoveAt(0);
		}
	}

	public void ClearAllLanes()
	{
		activeLanes.ForEach(lane => {
			lane.HideLane();
		});
		activeLanes.Clear();
		laneBlueprint.Clear();
	}
#endregion

	void GenerateLaneBlueprint()
	{
		laneBlueprint.AddRange(blueprintGenerator.GenerateNextLane());
	}

	public void ActivateMagnets()
	{
		activeLanes.ForEach(lane => {
			lane.ActivateMagnet();
		});
	}
}
