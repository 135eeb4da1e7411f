/*
 * Two theme generators turn a weighted lane type into a run of lane blueprints, which the level
 * builder matches against pooled lanes. Forest emits a single lane for primary and jump types and
 * a fixed pattern for cliffs and bridges. Village never emits a jump lane and carries wall state
 * across calls. Its walled field is the special flag stamped onto later blueprints, and wallStreak
 * counts how many more generation steps keep it, so the order of GenerateNextLaneBlueprint calls
 * shapes which lanes come out walled. GetStartingLane supplies the first lanes before weighted
 * generation begins.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WorldTheme
{
    public class Forest : BlueprintGenAbs
    {
        protected override void GenerateLane(List<LaneBlueprint> laneBlueprint, LaneType nextType)
        {
            switch (nextType)
            {
                case LaneType.Primary:
                    laneBlueprint.Add(new LaneBlueprint(LaneType.Primary, LaneSpecial.None, BlueprintTheme.Forest));
                    break;
                case LaneType.Cliff:
                    BlueprintAddCliff(laneBlueprint);
                    break;
                case LaneType.Bridge:
                    BlueprintAddBridge(laneBlueprint);
                    break;
                // Jump, like Primary, is a single lane with position All.
                case LaneType.Jump:
                    laneBlueprint.Add(new LaneBlueprint(LaneType.Jump, LaneSpecial.None, BlueprintTheme.Forest));
                    break;
            }
        }

        /// <summary>
        /// Add cliff lane blueprints to the blueprint list.
        /// </summary>
        /// <param name="laneBlueprint"></param>
        private void BlueprintAddCliff(List<LaneBlueprint> laneBlueprint)
        {
            // One gap lane is drawn and shared by the cliff lane and the cliff-end lane after it,
            // so both leave the same lane open, since LaneInfo keeps their obstacles out of that
            // lane.
            var pos = GetRandomLanePosition();
            laneBlueprint.Add(new LaneBlueprint(LaneType.Cliff, pos, LaneSpecial.None, BlueprintTheme.Forest));
            laneBlueprint.Add(new LaneBlueprint(LaneType.OneCliffEnd, pos, LaneSpecial.None, BlueprintTheme.Forest));
            laneBlueprint.Add(new LaneBlueprint(LaneType.Primary, LaneSpecial.None, BlueprintTheme.Forest));
        }

        /// <summary>
        /// Add bridge lane blueprints to the blueprint list.
        /// </summary>
        /// <param name="laneBlueprint"></param>
        private void BlueprintAddBridge(List<LaneBlueprint> laneBlueprint)
        {
            var pos = GetRandomLanePosition();
            // Int Range excludes the upper bound, so with maxBridgeLength 3 the bridge is 1, 2 or
            // 3 lanes long.
            var bridgeLength = UnityEngine.Random.Range(1, 1 + bpData.maxBridgeLength);

            // The run is framed by a cliff start and a cliff end on position All, with every
            // bridge lane in between on the same drawn position.
            laneBlueprint.Add(new LaneBlueprint(LaneType.CliffStart, LaneSpecial.None, BlueprintTheme.Forest));
            for(; bridgeLength > 0; bridgeLength--)
            {
                laneBlueprint.Add(new LaneBlueprint(LaneType.Bridge, pos, LaneSpecial.None, BlueprintTheme.Forest));
            }
            laneBlueprint.Add(new LaneBlueprint(LaneType.CliffEnd, LaneSpecial.None, BlueprintTheme.Forest));
        }

        public override List<LaneBlueprint> GetStartingLane()
        {
            var startingBp = new List<LaneBlueprint>();
            // Ten primary lanes in total: the first carries SpecialTag1 and the other nine carry
            // none.
            startingBp.Add(new LaneBlueprint(LaneType.Primary, LanePosition.All, LaneSpecial.SpecialTag1, BlueprintTheme.Forest));
            for (int i = 0; i < 9; i++)
            {
                startingBp.Add(new LaneBlueprint(LaneType.Primary, LaneSpecial.None, BlueprintTheme.Forest));
            }

            return startingBp;
        }
    }

    public class Village : BlueprintGenAbs
    {
        /// <summary>
        /// Special flags stamped onto later Village blueprints, either None or Walled.
        /// </summary>
        int walled = (int)LaneSpecial.None;
        /// <summary>
        /// Steps left before walled drops back to None; at 0 a primary step may open a new wall.
        /// GetStartingLane sets it to 0.
        /// </summary>
        int wallStreak = 10;

        protected override void GenerateLane(List<LaneBlueprint> laneBlueprint, LaneType nextType)
        {
            switch (nextType)
            {
                case LaneType.Primary:
                    BlueprintAddPrimary(laneBlueprint);
                    break;
                case LaneType.Cliff:
                    BlueprintAddCliff(laneBlueprint);
                    break;
                case LaneType.Bridge:
                    BlueprintAddBridge(laneBlueprint);
                    break;
                // Jump and any other type fall back to a primary lane.
                default:
                    BlueprintAddPrimary(laneBlueprint);
                    break;
            }
        }

        private void BlueprintAddPrimary(List<LaneBlueprint> laneBlueprint)
        {
            if (wallStreak == 0)
            {
                // Range(0, 10) gives 0 to 9 with equal odds; 9 and 0 each open a wall with a
                // different sign tag, and any other value adds a single lane.
                var wall = UnityEngine.Random.Range(0, 10);
                // 10% chance to activate big sign and wall activation
                if (wall == 9)
                {
                    walled = (int)LaneSpecial.Walled;
                    // Worked count: the streak of 5 drops to 4 at the end of this call, then four
                    // more primary or cliff steps add walled lanes, and the fourth of them resets
                    // walled to None.
                    wallStreak = 5;
                    laneBlueprint.Add(new LaneBlueprint(LaneType.Primary, LanePosition.All, LaneSpecial.SpecialTag1, BlueprintTheme.Village));
                    laneBlueprint.Add(new LaneBlueprint(LaneType.Primary, LanePosition.All, LaneSpecial.WallStart, BlueprintTheme.Village));
                }
                else if (wall == 0)
                {
                    walled = (int)LaneSpecial.Walled;
                    wallStreak = 5;
                    laneBlueprint.Add(new LaneBlueprint(LaneType.Primary, LanePosition.All, LaneSpecial.SpecialTag2, BlueprintTheme.Village));
                    laneBlueprint.Add(new LaneBlueprint(LaneType.Primary, LanePosition.All, LaneSpecial.WallStart, BlueprintTheme.Village));
                }
                else
                {
                    laneBlueprint.Add(new LaneBlueprint(LaneType.Primary, LanePosition.All, LaneSpecial.None, BlueprintTheme.Village).SetSpecial(walled));
                }
            }
            else
            {
                // SetSpecial replaces lSpec, so these lanes carry the current walled value rather
                // than None.
                laneBlueprint.Add(new LaneBlueprint(LaneType.Primary, LanePosition.All, LaneSpecial.None, BlueprintTheme.Village).SetSpecial(walled));
            }

            CountWallThemes();
        }

        /// <summary>
        /// Add cliff lane blueprints to the blueprint list.
        /// </summary>
        /// <param name="laneBlueprint"></param>
        private void BlueprintAddCliff(List<LaneBlueprint> laneBlueprint)
        {
            var pos = GetRandomLanePosition();
            // While walled, no Cliff lane is added, only the cliff end and a primary lane, both
            // walled.
            if (walled != (int)LaneSpecial.Walled)
            {
                laneBlueprint.Add(new LaneBlueprint(LaneType.Cliff, pos, LaneSpecial.None, BlueprintTheme.Village).SetSpecial(walled));
            }
            laneBlueprint.Add(new LaneBlueprint(LaneType.OneCliffEnd, pos, LaneSpecial.None, BlueprintTheme.Village).SetSpecial(walled));
            laneBlueprint.Add(new LaneBlueprint(LaneType.Primary, LaneSpecial.None, BlueprintTheme.Village).SetSpecial(walled));

            CountWallThemes();
        }

        /// <summary>
        /// Add bridge lane blueprints to the blueprint list.
        /// </summary>
        /// <param name="laneBlueprint"></param>
        private void BlueprintAddBridge(List<LaneBlueprint> laneBlueprint)
        {
            laneBlueprint.Add(new LaneBlueprint(LaneType.Bridge, GetRandomLanePosition(), LaneSpecial.None, BlueprintTheme.Village));
            laneBlueprint.Add(new LaneBlueprint(LaneType.Primary, LanePosition.All, LaneSpecial.WallStart, BlueprintTheme.Village));
            // This step does not call CountWallThemes, so the next five steps all produce walled
            // lanes.
            walled = (int)LaneSpecial.Walled;
            wallStreak = 5;
        }

        void CountWallThemes()
        {
            // Guarding on > 0 keeps the streak from going negative, so 0 stays the state in which
            // a primary step rolls for a wall.
            if (wallStreak > 0)
            {
                wallStreak--;
                if (wallStreak == 0)
                {
                    walled = (int)LaneSpecial.None;
                }
            }
        }

        public override List<LaneBlueprint> GetStartingLane()
        {
            var startingBp = new List<LaneBlueprint>();

            // walled is Walled only while this list is built, so both cliff-end lanes get the
            // Walled flag, and it is reset to None before returning; wallStreak 0 lets the next
            // primary step roll for a wall.
            walled = (int)LaneSpecial.Walled;
            wallStreak = 0;
            startingBp.Add(new LaneBlueprint(LaneType.Primary, LanePosition.All, LaneSpecial.SpecialTag1, BlueprintTheme.Village));
            startingBp.Add(new LaneBlueprint(LaneType.Primary, LanePosition.All, LaneSpecial.SpecialTag2, BlueprintTheme.Village));

            startingBp.Add(new LaneBlueprint(LaneType.Primary, LanePosition.All, LaneSpecial.WallStart, BlueprintTheme.Village));
            startingBp.Add(new LaneBlueprint(LaneType.Primary, LanePosition.All, LaneSpecial.Walled, BlueprintTheme.Village));
            startingBp.Add(new LaneBlueprint(LaneType.OneCliffEnd, GetRandomLanePosition(), LaneSpecial.None, BlueprintTheme.Village).SetSpecial(walled));

            startingBp.Add(new LaneBlueprint(LaneType.Primary, LanePosition.All, LaneSpecial.Walled, BlueprintTheme.Village));
            startingBp.Add(new LaneBlueprint(LaneType.OneCliffEnd, GetRandomLanePosition(), LaneSpecial.None, BlueprintTheme.Village).SetSpecial(walled));
            startingBp.Add(new LaneBlueprint(LaneType.Primary, LanePosition.All, LaneSpecial.Walled, BlueprintTheme.Village));
            walled = (int)LaneSpecial.None;

            return startingBp;
        }
    }
}
