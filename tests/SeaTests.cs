/*
 * Each test loads Game itself, some after first setting GUISettingss.selectionLevel. The tests
 * time the sea's distance and checkpoints, the locked trial's move to About, the ring of 60
 * respawners, where spawned pieces are parented and placed, the second hazard at the harder
 * difficulties, the urgent queue and the removal of passed or stray objects. Spawns go through
 * SpawnNext, so counts rest on the fixed random seed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The turning sea and its checkpoints, the trial, the spawner's ring and the clean-up.
public class SeaTests : GameTest
{
    [Fact]
    public void SeaTurnsCountsDistanceAndEachCheckpointRaisesDifficultyAndSpeed()
    {
        Load("Game");
        // 0.5 s in, both the sea and AnimalsCOG have turned about x.
        Run(0.5f);
        var sea = Get<SeaBehaviour>();
        Assert.NotEqual(0, sea.transform.localEulerAngles.x);
        Assert.NotEqual(0, Find("AnimalsCOG").transform.localEulerAngles.x);
        // Distance reaches 10 by 9.6 s and 11 by 10.6 s, and the first checkpoint falls between
        // them: difficulty becomes medium, the speed sound plays and distanceRate becomes 0.8.
        Run(9.1f);
        Assert.Equal(10, SeaBehaviour.distance);
        Assert.Equal(0, SeaBehaviour.nextCheckPoint);
        Run(1);
        Assert.Equal(11, SeaBehaviour.distance);
        Assert.Equal(1, SeaBehaviour.nextCheckPoint);
        Assert.Equal(GameDifficulty.medium, GameInfo.difficulty);
        Assert.True(sea.speedChangeSound.isPlaying);
        Assert.Equal(0.8f, sea.distanceRate, 3);
        // Half a second after the checkpoint, the sea's xRotation is 22 and reachSpeed is set.
        Run(0.5f);
        Assert.Equal(22, sea.xRotation);
        Assert.True(SeaBehaviour.reachSpeed);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(2, false)]
    public void OnlyALevelZeroStartSoundsAndCountsTheFirstCheckpoint(int level, bool counted)
    {
        // Starting at level n reaches checkpoint n + 1 with difficulty n + 1. Only level 0 plays
        // the sound and, with the trial locked, loads About within 3.1 s.
        GUISettingss.selectionLevel = level;
        Load("Game");
        Run(0.1f);
        RunUntil(() => SeaBehaviour.nextCheckPoint == level + 1);
        Assert.Equal((GameDifficulty)(level + 1), GameInfo.difficulty);
        Assert.Equal(counted, Get<SeaBehaviour>().speedChangeSound.isPlaying);
        Run(3.1f);
        Assert.Equal(counted, loads.Contains("About"));
    }

    [Fact]
    public void CheckpointFourMakesMovesFasterWithTheClipSpeedsMatched()
    {
        GUISettingss.selectionLevel = 3;
        Load("Game");
        Run(1.2f);
        Assert.Equal(4, SeaBehaviour.nextCheckPoint);
        var player = Get<PlayerController>();
        // Level 3 reaches checkpoint 4 within 1.2 s; from then on, moves take 0.375 s and every
        // clip of the bird's model runs at 1.125.
        Assert.Equal(0.375f, player.moveTime);
        Assert.All(player.rustyAnimation.animation.Cast<AnimationState>(), s => Assert.Equal(1.125f, s.speed));
    }

    [Fact]
    public void LockedTrialLoadsAboutThreeSecondsAfterACountedCheckpoint()
    {
        Load("Game");
        RunUntil(() => SeaBehaviour.nextCheckPoint == 1);
        // About loads between 2.9 s and 3.1 s after checkpoint 1, because the base constructor
        // leaves GUIAbout.unlocked false.
        Run(2.9f);
        Assert.Empty(loads);
        Run(0.2f);
        Assert.Equal(new[] { "About" }, loads);
    }

    [Fact]
    public void RingOfRespawnersSpawnsTheCurrentPieceAndCoasts()
    {
        Load("Game");
        Engine.Step(1 / 60f);
        var ring = Find("Respawners").transform.Cast<Transform>().Select(t => t.GetComponent<Respawner>()).ToList();
        Assert.Equal(60, ring.Count);
        // Every tenth respawner, at index 0, 10, ..., 50, spawns coasts.
        Assert.Equal(Enumerable.Range(0, 6).Select(i => i * 10), Enumerable.Range(0, 60).Where(i => ring[i].isCoastSpawner));
        var coast = Find("Mar").transform.Cast<Transform>().Single(t => t.name.StartsWith("Coast"));
        // The coast's child count is 12 or 14 less 4 or 5, so anything from 7 to 10.
        Assert.Contains(coast.childCount, new[] { 12 - 5, 12 - 4, 14 - 5, 14 - 4 });
        var rock = SpawnNext(Piece("Rock")).Single();
        Assert.Equal("Mar", rock.transform.parent.name);
        // The rock must sit on one of the spawner's child lanes, skipping the first child, and
        // spawning then moves the spawner on to another piece.
        Assert.Contains(Get<SpawnerBehaviour>().transform.Cast<Transform>().Skip(1), lane => Vector3.Distance(lane.position, rock.transform.position) < 0.01f);
        Assert.NotSame(Piece("Rock"), Get<SpawnerBehaviour>().currentPiece);
    }

    [Fact]
    public void SchoolsIslandsAndBoatsGoWhereTheirTagSays()
    {
        Load("Game");
        Run(0.1f);
        // Over six school spawns, at least one and at most five should also bring a Fish Web.
        int webs = 0;
        for (int i = 0; i < 6; i++)
        {
            int before = Engine.Objects.Count(o => o.name == "Fish Web");
            Assert.Equal("AnimalsCOG", SpawnNext(Piece("Fish School")).Single().transform.parent.name);
            webs += Engine.Objects.Count(o => o.name == "Fish Web") - before;
        }
        Assert.InRange(webs, 1, 5);
        // Islands and boats should be placed at (0, -750, 0).
        foreach (var far in new[] { "Island", "BOAT" })
            Assert.InRange(Vector3.Distance(SpawnNext(Piece(far)).Single().transform.position, new Vector3(0, -750, 0)), 0, 0.01f);
    }

    [Theory]
    [InlineData(0, GameDifficulty.easy)]
    [InlineData(2, GameDifficulty.extreme)]
    [InlineData(5, GameDifficulty.impossible)]
    public void ExtremeAndImpossibleAddASecondHazardUnlessTooClose(int level, GameDifficulty difficulty)
    {
        GUISettingss.selectionLevel = level;
        Load("Game");
        Run(0.1f);
        Assert.Equal(difficulty, GameInfo.difficulty);
        var counts = Enumerable.Range(0, 6).Select(i => SpawnNext(Piece("Rock"))).Select(rocks =>
        {
            // One more step gives a too-close second rock time to be removed. Survivors are
            // filtered through Unity's null equality, and any pair that remains must be at least 3
            // apart.
            Engine.Step(1 / 60f);
            rocks = rocks.Where(r => r != null).ToList();
            if (rocks.Count == 2) Assert.True(Vector3.Distance(rocks[0].transform.localPosition, rocks[1].transform.localPosition) >= 3);
            return rocks.Count;
        }).ToList();
        // Easy never adds a second rock; extreme and impossible give both singles and pairs across
        // six spawns.
        Assert.Equal(level == 0 ? new[] { 1 } : new[] { 1, 2 }, counts.Distinct().OrderBy(c => c));
    }

    [Fact]
    public void UrgentQueueGivesTheNextPieceFirst()
    {
        Load("Game");
        Run(0.1f);
        // The queued piece becomes the next current piece and leaves the queue.
        Get<SpawnerBehaviour>().urgentQueue.Add(Piece("Island"));
        SpawnNext(Piece("Rock"));
        Assert.Same(Piece("Island"), Get<SpawnerBehaviour>().currentPiece);
        Assert.Equal(0, Get<SpawnerBehaviour>().urgentQueue.length);
    }

    [Fact]
    public void CopyOfAFishSchoolDropsItselfFromItsNextPieces()
    {
        Load("Game");
        Run(0.1f);
        var copy = Copy(Piece("Fish School"), new Vector3(0, -200, 0));
        Assert.DoesNotContain(copy, copy.GetComponent<PieceInfo>().testList.Cast<GameObject>());
        Assert.Equal(6, copy.GetComponent<PieceInfo>().testList.length);
    }

    [Fact]
    public void PassedPiecesAndTheirPropsGoAndRespawnersStay()
    {
        Load("Game");
        Run(0.1f);
        var rock = SpawnNext(Piece("Rock")).Single();
        var props = Engine.Objects.Last(o => o.name == "Algae");
        Assert.Equal("Mar", props.transform.parent.name);
        // The rock and the last Algae prop under Mar survive 4.1 s and are gone by 5.1 s, while
        // all 60 respawners remain.
        Run(4);
        Assert.True(rock != null && props != null);
        Run(1);
        Assert.True(rock == null && props == null);
        Assert.Equal(60, Find("Respawners").transform.childCount);
    }

    // The destroyer's box lies a quarter turn behind the top, at (0, 0, -radius).
    [Fact]
    public void DestroyerTakesCoastsPieceByPieceCountsFishAndRemovesStrays()
    {
        Load("Game");
        Run(0.1f);
        var behind = new Vector3(0, 0, -Scenes.SeaRadius);
        var coast = Copy(Get<SpawnerBehaviour>().coasts[0], Vector3.zero);
        // Turning one coast piece -90 about x puts it in the destroyer's box; only that piece
        // goes, leaving 11.
        coast.transform.GetChild(0).localEulerAngles = new Vector3(-90, 0, 0);
        var fish = Copy(Get<SpawnerBehaviour>().fishes[0], behind, Find("AnimalsCOG").transform);
        var stray = Copy(Get<SpawnerBehaviour>().currentPiece.GetComponent<PieceInfo>().fishWeb, behind);
        Run(0.1f);
        Assert.Equal(11, coast.transform.childCount);
        Assert.True(fish == null && stray == null);
        Assert.Equal(1, PiecesDestroyer.uneatenFishes);
        var last = Copy(Get<SpawnerBehaviour>().coasts[0], Vector3.zero);
        // Destroying and unparenting every piece but the first leaves a one-piece coast; once that
        // piece is turned into the box, the whole coast object goes as well.
        foreach (Transform piece in last.transform) if (piece != last.transform.GetChild(0)) { Object.Destroy(piece.gameObject); piece.parent = null; }
        Run(0.1f);
        last.transform.GetChild(0).localEulerAngles = new Vector3(-90, 0, 0);
        Run(0.1f);
        Assert.True(last == null);
        // Once every piece of the first coast is turned into the box, that coast is removed too.
        foreach (Transform piece in coast.transform) piece.localEulerAngles = new Vector3(-90, 0, 0);
        Run(0.1f);
        Assert.True(coast == null);
    }
}
