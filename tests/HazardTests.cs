/*
 * Tests of the hazards, the HUD and the bird, each starting from a Game level that has run for 0.1
 * s. Most tests copy a prefab from the current piece's next-piece list to a point below the
 * origin, play one of its clips and advance game time by set amounts. They then check the state
 * the clip's events should leave: colliders, sounds, bar scales, lives, flags and which clip is
 * playing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Hazards, the HUD's bars, game over, the player and the bird's effects.
public class HazardTests : GameTest
{
    /// <summary>
    /// Copies are placed 200 units below the origin; the crab test lifts this point by
    /// Scenes.SeaRadius to lay out its row of rocks.
    /// </summary>
    static readonly Vector3 Far = new Vector3(0, -200, 0);

    /// <summary>
    /// Running 0.1 s after the build lets the level's start-up code finish before the test touches
    /// anything.
    /// </summary>
    public HazardTests()
    {
        Load("Game");
        Run(0.1f);
    }

    [Fact]
    public void SharkClipEventsArmItAndADeadEndDrainsEnergyAndAirOnce()
    {
        var body = Copy(Piece("Shark"), Far).transform.Find("Shark Holder/SHARK");
        body.animation.Play("SHARK Attack");
        // After 1.9 s of the attack clip, its events are expected to have enabled the jaw and nose
        // colliders, spawned both splashes and started the splash sound.
        Run(1.9f);
        Assert.True(body.Find("SHARK (Root)/Cabeza/Mandibula A").collider.enabled && body.Find("SHARK (Root)/Cabeza/Nariz").collider.enabled);
        Assert.Contains(Engine.Objects, o => o.name == "Splash Up");
        Assert.Contains(Engine.Objects, o => o.name == "Splash Down");
        Assert.True(Find("SharkWaterSplash").audio.isPlaying);
        body.animation.Play("SHARK Attack Bottom");
        // Within 2.1 s the bottom attack frees the ragdoll; 2 s later the life and both bars are
        // expected to be gone.
        Run(2.1f);
        Assert.All(Get<PlayerController>().ragdollJoints, j => Assert.False(j.rigidbody.isKinematic));
        Run(2);
        var hud = Get<HUDBehaviour>();
        Assert.Equal(0, PlayerController.rustyLives);
        Assert.Equal(0, hud.energyBar.localScale.x);
        Assert.Equal(0, hud.airBar.localScale.x);
        body.animation.Play("SHARK Attack Middle");
        // A second deadly clip afterwards must not drain again: energyFlag stays clear and no
        // tween runs on the air bar.
        RunUntil(() => body.animation["SHARK Attack Middle Idle (gore)"].enabled);
        Assert.False(hud.energyFlag);
        Assert.Equal(0, iTween.Count(hud.airBar.gameObject));
    }

    [Fact]
    public void BoatPicksAClipAndShuttlesBetweenItsTwoPositions()
    {
        var boat = Copy(Piece("BOAT"), Far);
        var hazard = boat.GetComponent<HazzardBehaviour>();
        Run(0.1f);
        Assert.True(boat.animation.isPlaying);
        // boatPosNum 1 is expected at local x -8 and 0 at x 8, each reached to within 0.01.
        RunUntil(() => hazard.boatPosNum == 1);
        Assert.InRange(Vector3.Distance(boat.transform.localPosition, new Vector3(-8, 0, 0)), 0, 0.01f);
        RunUntil(() => hazard.boatPosNum == 0);
        Assert.InRange(Vector3.Distance(boat.transform.localPosition, new Vector3(8, 0, 0)), 0, 0.01f);
    }

    [Theory]
    [InlineData(null, false)]
    [InlineData("Rock", true)]
    [InlineData("Coast", true)]
    public void CrabNearAHazardOrOverACoastIsRemoved(string neighbour, bool removed)
    {
        var row = Far + new Vector3(0, Scenes.SeaRadius, 0);
        // Seven rocks, at x -18 to 18 in steps of 6, line the row SeaRadius above the crab.
        if (neighbour == "Rock") for (int x = -18; x <= 18; x += 6) Copy(Piece("Rock"), row + new Vector3(x, 0, 0));
        if (neighbour == "Coast") Copy(Get<SpawnerBehaviour>().coasts[0], Far);
        var crab = Copy(Get<SpawnerBehaviour>().crab, Far);
        Run(0.1f);
        // crab == null relies on Unity's overloaded equality, so it is true once the crab has been
        // destroyed.
        Assert.Equal(removed, crab == null);
        if (!removed) Assert.True(crab.transform.Find("Crab Parent/CRAB").animation.isPlaying);
    }

    [Theory]
    [InlineData(7, 6)]
    [InlineData(4, 0)]
    public void SharkFollowsThePlayersLaneOnlyBelow(int pos, float x)
    {
        var shark = Copy(Piece("Shark"), Far);
        Run(0.1f);
        var player = Get<PlayerController>();
        // The lane is set directly and the bird is placed at x 6, then a tenth of a second of
        // right input lets the shark react. Lane 7 pulls the shark to x 6, while from lane 4 it
        // stays at 0, checked to 2 decimal places.
        player.pos = pos;
        player.transform.position = new Vector3(6, 0, 0);
        Input.axes["Horizontal"] = 1;
        Run(0.1f);
        Input.axes.Clear();
        Run(1.1f);
        Assert.Equal(x, shark.transform.position.x, 2);
    }

    [Fact]
    public void WhaleAndOctopusEventsEnableTheirCollidersWaterAndSound()
    {
        var whale = Copy(Piece("Whale"), Far).transform.Find("Whale Holder/Ballena");
        var octopus = Copy(Piece("Octopus"), Far).transform.Find("Octopus Holder/Pulpo");
        whale.animation.Play("Whale Jump");
        octopus.animation.Play("Octopus Attack");
        // At 2.1 s the whale's tail, nose and water colliders, its vertical splash and the octopus
        // collider should all be on, and the water sound should be playing at full volume; 1.6 s
        // later that sound has faded to 0.
        Run(2.1f);
        Assert.All(new[] { "Spine 1/Spine 2/Spine 3/Cola Der 1/Cola Der 2", "Cabeza/Nariz", "Cabeza/Agua 1" }, p => Assert.True(whale.Find("Root (Ballena)/" + p).collider.enabled));
        Assert.True(whale.Find("Root (Ballena)/Cabeza/VerticalSplash").gameObject.activeInHierarchy);
        Assert.True(octopus.Find("Octopus (Root)").collider.enabled);
        var waterRun = Find("WaterRun").audio;
        Assert.True(waterRun.isPlaying);
        Assert.Equal(1, waterRun.volume);
        Run(1.6f);
        Assert.Equal(0, waterRun.volume);
    }

    [Fact]
    public void EnergySystemScalesTheBarToItsClampedTargetThenCallsEnergyEnd()
    {
        var hud = Get<HUDBehaviour>();
        // With food hazards on, the bar takes the change itself. Ending at 0.8 after +0.3 implies
        // a start of 0.5, so after 0.5 s the bar is mid-tween (0.6 to 0.7) with energyFlag set,
        // and the flag clears at the end.
        Get<PlayerController>().food_hazards = true;
        hud.EnergySystem(0.3f);
        Run(0.5f);
        Assert.True(hud.energyFlag);
        Assert.InRange(hud.energyBar.localScale.x, 0.6f, 0.7f);
        Run(0.6f);
        Assert.Equal(0.8f, hud.energyBar.localScale.x, 3);
        Assert.False(hud.energyFlag);
        // 0.8 + 0.5 is clamped to 1 and the life is kept; 1 - 2 is clamped to 0 and the life is
        // lost.
        hud.EnergySystem(0.5f);
        Run(1.1f);
        Assert.Equal(1, hud.energyBar.localScale.x);
        Assert.Equal(1, PlayerController.rustyLives);
        hud.EnergySystem(-2);
        Run(1.1f);
        Assert.Equal(0, hud.energyBar.localScale.x);
        Assert.Equal(0, PlayerController.rustyLives);
    }

    [Fact]
    public void WithoutFoodHazardsEnergyGrowsTheContainerNeverBelowATenth()
    {
        var hud = Get<HUDBehaviour>();
        // Without food hazards the container takes the change instead: 1 + 0.5 gives 1.5, and 1.5
        // - 1.45 = 0.05 is raised to the 0.1 floor, which the energy bar shows as well.
        hud.EnergySystem(0.5f);
        Run(1.1f);
        Assert.Equal(1.5f, hud.HUDContainer.localScale.x, 3);
        hud.EnergySystem(-1.45f);
        Run(1.1f);
        Assert.Equal(0.1f, hud.HUDContainer.localScale.x, 3);
        Assert.Equal(0.1f, hud.energyBar.localScale.x, 3);
    }

    [Fact]
    public void AirLosesAChunkThenRunsDownFromItsFillAndAnEmptyBarDrowns()
    {
        var hud = Get<HUDBehaviour>();
        // Losing 0.4 of a full bar leaves about 0.6 after 0.6 s, allowing for the slow run-down,
        // and the Oxygen Decreasing clip is expected at 6 s to one decimal place.
        hud.AirFragmentLoss(-0.4f);
        Run(0.6f);
        Assert.InRange(hud.airBar.localScale.x, 0.59f, 0.6f);
        Assert.Equal(6, hud.animation["Oxygen Decreasing"].time, 1);
        // 2 s on, the bar shows the drown colour while the life remains; 7.2 s after that the bar
        // is empty and the life is gone.
        Run(2);
        Assert.True(hud.airBar.renderer.material.color == hud.drownColor);
        Assert.Equal(1, PlayerController.rustyLives);
        Run(7.2f);
        Assert.Equal(0, hud.airBar.localScale.x);
        Assert.Equal(0, PlayerController.rustyLives);
    }

    [Fact]
    public void RefillStopsTheLossBeforeItsCallbackAndFillsTheBar()
    {
        var hud = Get<HUDBehaviour>();
        hud.AirFragmentLoss(-0.4f);
        Run(0.2f);
        // The refill starts 0.2 s into the loss. The bar staying full 3 s later shows that the
        // loss's completion callback never overwrote it.
        hud.animation.Play("Air Refill");
        Run(2.2f);
        Assert.Equal(1, hud.airBar.localScale.x);
        Assert.True(hud.airBar.renderer.material.color == hud.airColor);
        Run(3);
        Assert.Equal(1, hud.airBar.localScale.x);
    }

    [Fact]
    public void GameOverShowsTheBannerOnceAndLoadsScoresAfterSettingsRate()
    {
        // The coin count is drawn as 0, two spaces, then COINS.
        Assert.Contains("0  COINS", Shown);
        Find("Rusty Angel").animation.Play();
        Run(2.1f);
        Assert.True(GameInfo.canShowGameOver);
        PlayerController.rustyLives = 0;
        Run(0.6f);
        var info = Get<GameInfo>();
        // 0.6 s after the lives reach zero the banner is fully shown: alpha 100, a 512-wide GUI
        // rect and no tween left running on GameInfo's object.
        Assert.Equal(100, info.gameOverAlpha);
        Assert.Contains(GUI.drawn, c => c.rect.width == 512);
        Assert.Equal(0, iTween.Count(info.gameObject));
        // Scores, the only level loaded, should arrive between 9.3 and 9.5 s after that point.
        Run(9.3f);
        Assert.Empty(loads);
        Run(0.2f);
        Assert.Equal(new[] { "Scores" }, loads);
    }

    [Fact]
    public void RelaxModeHidesTheCoinsAndNeverLeavesAfterTheLastLife()
    {
        GUISettingss.relaxMode = true;
        Run(0.1f);
        Assert.DoesNotContain("COINS", Shown);
        PlayerController.rustyLives = 0;
        // 11 s is longer than the 9.5 s within which a normal game over has loaded Scores.
        Run(11);
        Assert.Empty(loads);
    }

    [Theory]
    [InlineData(-5, 0)]
    [InlineData(3, 6)]
    public void NutritionTotalIsNeverBelowZero(int perFish, int total)
    {
        var info = Get<GameInfo>();
        // The total is greenNutrition times the two green fish eaten, floored at 0: -5 × 2 = -10
        // gives 0, and 3 × 2 gives 6. Playing GameInfo's clip for 1.1 s computes it.
        info.greenNutrition = perFish;
        Get<PlayerController>().greenEaten = 2;
        info.animation.Play();
        Run(1.1f);
        Assert.Equal(total, info.totalNutrition);
    }

    [Fact]
    public void PlayerStartsCentredWithOneLifeAndItsRagdollHeldStill()
    {
        var player = Get<PlayerController>();
        // Lane 4 is the centre; both ragdoll joints start kinematic and without gravity.
        Assert.Equal(4, player.pos);
        Assert.Equal(1, PlayerController.rustyLives);
        Assert.InRange(Vector3.Distance(player.transform.position, player.rustyPositions[4].position), 0, 0.01f);
        Assert.Equal(2, player.ragdollJoints.Length);
        Assert.All(player.ragdollJoints, j => Assert.True(j.rigidbody.isKinematic && !j.rigidbody.useGravity));
    }

    [Theory]
    [InlineData(7, "PELICANO Swimming")]
    [InlineData(2, "PELICANO Gliding")]
    public void HitRewindsToThePositionAndTheMoveEndPicksSwimmingOrGliding(int pos, string clip)
    {
        var player = Get<PlayerController>();
        // With moveEnd cleared, the hit clip must return the bird to its lane within 1.6 s and set
        // moveEnd. It should pick swimming for lane 7 and gliding for lane 2.
        player.pos = pos;
        player.moveEnd = false;
        player.animation.Play("Rusty Hit");
        Run(1.6f);
        Assert.InRange(Vector3.Distance(player.transform.position, player.rustyPositions[pos].position), 0, 0.01f);
        Assert.True(player.rustyAnimation.animation[clip].enabled);
        Assert.True(player.moveEnd);
    }

    [Fact]
    public void ShockFlashesTheOverlayWithBothEmittersUntilItEnds()
    {
        var model = Find("PELICANO");
        var finisher = model.GetComponent<RustyAnimationFinisher>();
        model.animation.Play("PELICANO Electric Shock");
        // The overlay's alpha (second material), sampled over 50 single frames, must take exactly
        // the values 0 and 1, so the flash is on-off with nothing in between.
        var alphas = Enumerable.Range(0, 50).Select(i => { Engine.Step(1 / 60f); return model.renderer.materials[1].color.a; }).ToList();
        Assert.True(finisher.shocks.All(s => s.particleEmitter.emit));
        Assert.Equal(new[] { 0f, 1f }, alphas.Distinct().OrderBy(a => a));
        Run(0.5f);
        Assert.All(finisher.shocks, s => Assert.False(s.particleEmitter.emit));
        Assert.False(finisher.isShocked);
    }

    [Fact]
    public void BombedOverlayFadesAfterTheBurn()
    {
        var model = Find("PELICANO");
        model.GetComponent<RustyAnimationFinisher>().isBombed = true;
        model.animation.Play("PELICANO Bombed");
        // The overlay stays opaque at 2.1 s and 3.0 s and is clear by 4.1 s.
        Run(2.1f);
        Assert.Equal(1, model.renderer.materials[1].color.a);
        Run(0.9f);
        Assert.Equal(1, model.renderer.materials[1].color.a);
        Run(1.1f);
        Assert.Equal(0, model.renderer.materials[1].color.a);
    }

    [Fact]
    public void HitFlashesTheBirdUntilInvincibilityEnds()
    {
        var model = Find("PELICANO");
        PlayerController.isInvincible = true;
        model.animation.Play("PELICANO Hit");
        // Counting distinct green values of the first material over 60 frames detects the red
        // flash; two or more means the colour changed.
        var reds = Enumerable.Range(0, 60).Select(i => { Engine.Step(1 / 60f); return model.renderer.materials[0].color.g; }).Distinct().Count();
        Assert.True(reds >= 2);
        Assert.True(PlayerController.isInvincible);
        Run(4.2f);
        Assert.False(PlayerController.isInvincible);
        Assert.False(model.GetComponent<RustyAnimationFinisher>().isNormalBump);
    }

    [Theory]
    [InlineData(true, false, "PELICANO Gliding")]
    [InlineData(true, true, "PELICANO Swimming")]
    [InlineData(false, false, "PELICANO Octopus Escape Bottom")]
    public void AnimationFinishResumesOrEscapesBackUnderTheSea(bool endShake, bool underwater, string clip)
    {
        var player = Get<PlayerController>();
        player.endShake = endShake;
        // With endShake true the bird resumes: belowDead stays set, the bird stays unparented, and
        // it glides or swims according to UnderwaterCamera.isUnderwater. With endShake false it
        // escapes: belowDead clears and the bird is parented under Mar.
        player.isShark = player.belowDead = true;
        UnderwaterCamera.isUnderwater = underwater;
        Find("PELICANO").animation.Play("PELICANO Hit");
        Run(1.1f);
        Assert.True(player.rustyAnimation.animation[clip].enabled);
        Assert.Equal(endShake, player.belowDead);
        Assert.Equal(endShake ? null : "Mar", player.transform.parent?.name);
        // The base constructor does not reset this static, so the test puts it back itself.
        UnderwaterCamera.isUnderwater = false;
    }

    [Fact]
    public void SharkHitUnderwaterAlsoCostsAir()
    {
        var player = Get<PlayerController>();
        player.endShake = false;
        player.isShark = true;
        UnderwaterCamera.isUnderwater = true;
        Find("PELICANO").animation.Play("PELICANO Hit");
        Run(1.1f);
        // This is cleared before the assertion, so a failing check cannot leave later tests
        // underwater.
        UnderwaterCamera.isUnderwater = false;
        Assert.NotEqual(0, iTween.Count(Get<HUDBehaviour>().airBar.gameObject));
    }

    [Theory]
    [InlineData(4, true)]
    [InlineData(7, false)]
    public void FlappingSoundsOnlyAboveWater(int pos, bool sounds)
    {
        // Above water the flapping volume should follow this FX setting; below water the sound
        // stays stopped at volume 1.
        GUISettingss.volumeFX = 0.7f;
        Get<PlayerController>().pos = pos;
        Find("PELICANO").animation.Play("PELICANO Gliding");
        Run(0.1f);
        var flapping = Find("Flapping").audio;
        Assert.Equal(sounds, flapping.isPlaying);
        Assert.Equal(sounds ? 0.7f : 1, flapping.volume);
    }

    [Fact]
    public void DeadPlaysTheDeadClipAndResumeClearsTheAttack()
    {
        var player = Get<PlayerController>();
        var model = Find("PELICANO").animation;
        model.Play("PELICANO Shark Attack");
        Run(2.1f);
        Assert.True(model["PELICANO Eated by Shark (gore)"].enabled);
        player.endShake = false;
        player.isShark = player.isOcto = true;
        // The restart clip is expected to set endShake and to clear both isShark and isOcto within
        // 2.1 s.
        model.Play("PELICANO Shark Attack Reinicio (light)");
        Run(2.1f);
        Assert.True(player.endShake);
        Assert.False(player.isShark || player.isOcto);
    }
}
