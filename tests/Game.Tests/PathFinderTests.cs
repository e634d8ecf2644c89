/*
 * Checks the single PathFinder instance against navigation data from WorldData: two walkable
 * halves with a gap at x −2..2, a safe corner, and optional links. Each query test calls Map()
 * first, because graph data set by one test is still there in the next. It covers path sampling
 * onto ground colliders, the answers given with no mesh loaded, walkable, safe and nearest
 * queries, the gap stopping reach and straight walks, link lookups, and conversion between scene
 * positions and server units.
 */
using MMO.Game.PathFinder;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // PathFinder as Lua calls it, on a map of two walkable halves (x -10..-2 and 2..10) with a safe corner.
    public class PathFinderTests
    {
        /// <summary>
        /// Loads the navigation data again, because the instance and any data cleared by an earlier
        /// test are shared.
        /// </summary>
        private static PathFinder Map()
        {
            PathFinder pf = PathFinder.Instance;
            pf.SetGraphData(WorldData.NavData());
            return pf;
        }

        [Fact]
        public void PathIsResampledEveryTwoUnitsAndCalledBack()
        {
            PathFinder pf = Map();
            WorldData.Ground();
            // A 0.1-wide step 1 unit high sits across x −5, so the path point there rises to y 1
            // while the ends sit on the ground at y 0.
            GameObject step = WorldData.Ground(1f);
            step.transform.localScale = new Vector3(0.1f, 1, 1);
            step.transform.position = new Vector3(-5, 0.5f, 0);
            Vector3[] got = null;
            bool complete = false;
            int index = 0;
            // The callback gets the path points, the complete flag and the index passed in (7),
            // unchanged.
            pf.CalculatePath(new Vector3(-9, 0.5f, 0), new Vector3(-3, 0, 0), (p, c, i) => { got = p; complete = c; index = i; }, 7);
            Assert.True(complete);
            Assert.Equal(7, index);
            Assert.Equal(new[] { new Vector3(-9, 0, 0), new Vector3(-5, 1, 0), new Vector3(-3, 0, 0) }, got);
        }

        [Fact]
        public void WithoutAMeshQueriesAnswerTheirDefaults()
        {
            TestEnv.Fresh();
            PathFinder pf = PathFinder.Instance;
            // With no graph data, each query returns a fixed answer: no nearest point (the input
            // comes back), not walkable, safe, a walk that stays at its start, and no scan.
            pf.ClearGraphData();
            Vector3 p = new Vector3(1, 2, 3), r;
            Assert.False(pf.GetNearestPos(p, out r));
            Assert.Equal(p, r);
            Assert.False(pf.IsWalkable(p));
            Assert.True(pf.IsSafetyArea(p));
            Assert.Equal(p, pf.GetLineWalkPos(p, Vector3.zero));
            Assert.Null(pf.ScanMap(Vector3.zero));
            Vector3[] got = null;
            // The lambda keeps the path only when it is marked incomplete, so got equal to new[] {
            // p } means an incomplete path holding just the start.
            pf.CalculatePath(p, Vector3.zero, (path, c, i) => got = c ? null : path, 1);
            Assert.Equal(new[] { p }, got);
        }

        [Fact]
        public void AreasDecideWalkableSafeAndNearest()
        {
            PathFinder pf = Map();
            Assert.True(pf.IsWalkable(new Vector3(5, 0, 5)));
            Assert.False(pf.IsWalkable(new Vector3(0, 0, 5)));
            Assert.True(pf.IsSafetyArea(new Vector3(-8, 0, 1)));
            Assert.False(pf.IsSafetyArea(new Vector3(-4, 0, 1)));
            // (−1, 0, 3) snaps to the left half's edge at x −2.
            Assert.True(pf.GetNearestPos(new Vector3(-1, 0, 3), out Vector3 near));
            Assert.Equal(new Vector3(-2, 0, 3), near);
            // x 0 is 2 units from either half. This query answers false and sets Vector3.zero, not
            // the input as with no mesh.
            Assert.False(pf.GetNearestPos(new Vector3(0, 0, 3), out near));
            Assert.Equal(Vector3.zero, near);
        }

        [Fact]
        public void TheGapBlocksReachAndWalks()
        {
            PathFinder pf = Map();
            Assert.True(pf.Reachable(new Vector3(-9, 0, -9), new Vector3(-3, 0, 9)));
            Assert.False(pf.Reachable(new Vector3(-9, 0, 0), new Vector3(9, 0, 0)));
            // A straight walk across the gap stops at the left edge (x −2); a target inside the
            // same half is reached exactly; a start inside the gap stays where it is.
            Assert.Equal(new Vector3(-2, 0, 0), pf.GetLineWalkPos(new Vector3(-6, 0, 0), new Vector3(6, 0, 0)));
            Assert.Equal(new Vector3(-3, 0, 0), pf.GetLineWalkPos(new Vector3(-6, 0, 0), new Vector3(-3, 0, 0)));
            Assert.Equal(new Vector3(0, 0, 0), pf.GetLineWalkPos(new Vector3(0, 0, 0), new Vector3(-6, 0, 0)));
            Vector3[] got = null;
            // A target in the gap gives an incomplete path of only the start point.
            pf.CalculatePath(new Vector3(-9, 0, 0), new Vector3(0, 0, 9), (p, c, i) => got = c ? null : p, 2);
            Assert.Equal(new[] { new Vector3(-9, 0, 0) }, got);
            // A resampled point over the gap (no ground, no mesh near) keeps its place, not the origin.
            Vector3[] leg = { new Vector3(-6, 1, 3), new Vector3(6, 1, 3) };
            Assert.Equal(leg, pf.GetFullPath(leg));
        }

        [Fact]
        public void GroundCollidersGiveTheHeightUnderAPoint()
        {
            PathFinder pf = Map();
            WorldData.Ground(0.5f);
            // The point below the 0.5-high ground is lifted onto it; in the gap at x 0 there is
            // nothing to stand on.
            Assert.True(pf.GetOnNavmeshPosByXZ(new Vector3(-5, -0.5f, 4), out Vector3 on));
            Assert.Equal(new Vector3(-5, 0.5f, 4), on);
            Assert.False(pf.GetOnNavmeshPosByXZ(new Vector3(0, 0, 4), out on));
        }

        [Fact]
        public void LinksLeadFromStartToEndAndBackWhenBidirectional()
        {
            PathFinder pf = Map();
            // The link at z 0 works both ways; the one at z 5 only leads from its start at x −2 to
            // its end at x 2.
            pf.AddNavMeshLink(WorldData.Links((new Vector3(-2, 0, 0), new Vector3(2, 0, 0), true), (new Vector3(-2, 0, 5), new Vector3(2, 0, 5), false)));
            // (2, 0, 0.5) is 0.5 units from the two-way link's end and leads back to its start.
            Assert.True(pf.IsNavMeshLinkPos2(new Vector3(2, 0, 0.5f), out Vector3 dest));
            Assert.Equal(new Vector3(-2, 0, 0), dest);
            Assert.True(pf.IsNavMeshLinkPos2(new Vector3(-2, 0, 5), out dest));
            Assert.Equal(new Vector3(2, 0, 5), dest);
            Assert.False(pf.IsNavMeshLinkPos(new Vector3(2, 0, 5)));
            // Each link gives two points, its start and its end.
            Assert.Equal(4, pf.GetNavMeshLinkPoints().Count);
            // ClearGraphData drops the links together with the mesh.
            pf.ClearGraphData();
            Assert.Empty(pf.GetNavMeshLinkPoints());
            Assert.False(pf.IsWalkable(new Vector3(5, 0, 5)));
        }

        [Fact]
        public void ScanMapExportsReachableWalkableAndSafePointsInServerUnits()
        {
            PathFinder pf = Map();
            WorldData.Ground();
            // Arguments are in server units. The centre (200, 10000, 1000) is scene (−8, 0, 0) in
            // the left half, and 500 units is a 5-unit step. The first list holds walkable points
            // and the second holds safe points. All x values are 0 or 500 (scene −10 and −5), so
            // nothing in the right half is listed. The only safe point, (0, 10000, 1000), is scene
            // (−10, 0, 0).
            string scan = pf.ScanMap(new Vector3(200, 10000, 1000), 500);
            Assert.Equal("{[{0,10000,0},{0,10000,500},{0,10000,1000},{0,10000,1500},{500,10000,0},{500,10000,500},{500,10000,1000},{500,10000,1500}],[{0,10000,1000}]}", scan);
        }

        [Fact]
        public void ServerCoordinatesAreHundredthsFromTheMapCorner()
        {
            PathFinder pf = Map();
            // The map is 20 units wide, so 2000 server units. Scene x and z are server/100 − 10,
            // so 1250 gives 2.5. Scene y is server/100 − 100, so 50 gives −99.5. Back the other
            // way, 1.5 gives (1.5 + 100) × 100 = 10150. −150 would be negative and gives 0.
            Assert.Equal(2000, pf.Server_Width);
            Assert.Equal(new Vector3(0, 0, 0), pf.Server_Center);
            Assert.Equal(-10f, pf.ChangeScenePosXFromServer(0), 3);
            Assert.Equal(2.5f, pf.ChangeScenePosZFromServer(1250), 3);
            Assert.Equal(-99.5f, pf.ChangeScenePosYFromServer(50), 3);
            Assert.Equal(10150u, pf.ChangeScenePosYToServer(1.5f));
            Assert.Equal(0u, pf.ChangeScenePosYToServer(-150f));
        }
    }
}
