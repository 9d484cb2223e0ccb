/*
 * Loads the Game scene and checks DayCycle's morning, afternoon and night phases, the fish and
 * props copied from SpawnerBehaviour's prefabs, coin spin, and ambient effects and sound volumes.
 * Phase tests compare the colours and materials that DayCycle exposes as fields with the live
 * renderers and with RenderSettings, QualitySettings and Physics. A phase can be forced by setting
 * dayTimeHour after Load and before the first Run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The day and night cycle, the sea life and the effects.
public class WorldTests : GameTest
{
    /// <summary>
    /// Common origin for the prefab copies these tests make.
    /// </summary>
    static readonly Vector3 Far = new Vector3(0, -200, 0);

    /// <summary>
    /// Wall 0 has two materials whose alphas swap: 200/255 and 0 by day, 0 and 200/255 at night.
    /// </summary>
    static Renderer Wall => Find("Wall 0").renderer;

    [Fact]
    public void DayTurnsFromMorningToAfternoonToNightAndBack()
    {
        Load("Game");
        // With distanceRate at 100, afternoon is expected between 5 and 5.2 s of game time.
        Get<SeaBehaviour>().distanceRate = 100;
        var day = Get<DayCycle>();
        Run(0.1f);
        var clouds = Get<CloudsToy>();
        Assert.True(clouds.CloudColor == day.mourningCloudColor && day.sea.renderer.material.color == day.mourningSeaColor);
        Assert.True(RenderSettings.fogColor == day.mourningFogColor && day.nightMaterials[0].color == day.rustyDayColor);
        Assert.Equal(new[] { 200 / 255f, 0 }, Wall.materials.Select(m => m.color.a));
        Assert.Equal(0.8f, Find("Spark 0").renderer.material.color.a);
        // RunUntil keeps stepping until the phase changes, so the asserts after it see the first
        // frame of each new phase.
        RunUntil(() => day.dayTimeHour == dayTime.afternoon);
        Assert.InRange(Time.time, 5, 5.2f);
        Assert.True(clouds.CloudColor == day.afternoonCloudColor && day.mainLight.color == day.afternoonMainLightColor);
        Assert.Equal("Transparent/Diffuse", day.sky.renderer.materials[2].shader.name);
        RunUntil(() => day.dayTimeHour == dayTime.night);
        Assert.True(day.sea.renderer.material.color == day.nightSeaColor && RenderSettings.ambientLight == day.nightAmbientColor);
        Assert.Equal(new[] { 0, 200 / 255f }, Wall.materials.Select(m => m.color.a));
        Assert.Equal(0.6f, day.nightSporlight.intensity);
        // The moon's x angle is about 5 at the start of night, against 357 two seconds into a
        // night-start scene.
        Assert.Equal(5, day.moon.localEulerAngles.x, 1);
        RunUntil(() => day.dayTimeHour == dayTime.mourning);
        Assert.True(day.sea.renderer.material.color == day.mourningSeaColor && clouds.MainColor == day.mourningMainCloudColor);
        Assert.Equal(new[] { 200 / 255f, 0 }, Wall.materials.Select(m => m.color.a));
        Assert.Equal(0, day.nightSporlight.intensity);
    }

    [Fact]
    public void AfternoonStartShowsTheStarrySkyAndAfternoonLight()
    {
        Load("Game");
        var day = Get<DayCycle>();
        day.dayTimeHour = dayTime.afternoon;
        Run(0.1f);
        // Starting in the afternoon gives sky material 1 full alpha; a night start sets materials
        // 0 and 1 to zero alpha.
        Assert.Equal(1, day.sky.renderer.materials[1].color.a);
        Assert.True(Get<CloudsToy>().CloudColor == day.afternoonCloudColor && day.mainLight.color == day.afternoonMainLightColor);
        Assert.True(day.mainLight.transform.eulerAngles == day.afternoonLightAngle);
    }

    [Fact]
    public void NightStartDarkensEverythingAndRaisesMoonAndSpotlight()
    {
        Load("Game");
        var day = Get<DayCycle>();
        day.dayTimeHour = dayTime.night;
        Run(0.1f);
        Assert.Equal(new[] { 0f, 0f }, day.sky.renderer.materials.Take(2).Select(m => m.color.a));
        Assert.True(Get<CloudsToy>().MainColor == day.nightMainCloudColor && day.seaSand.renderer.material.color == day.nightSandColor);
        Assert.Equal(0, day.secondaryLight.intensity);
        Assert.Equal(new[] { 0, 200 / 255f }, Wall.materials.Select(m => m.color.a));
        Assert.True(day.nightMaterials[0].color == day.nightMaterialsColor);
        // Two seconds in, the spotlight is expected to have reached 1.5 and the moon 357 degrees.
        Run(2);
        Assert.Equal(1.5f, day.nightSporlight.intensity);
        Assert.Equal(357, day.moon.localEulerAngles.x, 1);
    }

    [Fact]
    public void FasterRenderDropsShadowsAndTheSecondaryLight()
    {
        // Set before Load so the scene applies it when it starts.
        GUISettingss.fasterRender = true;
        Load("Game");
        var day = Get<DayCycle>();
        Run(0.1f);
        Assert.Equal(LightShadows.None, day.mainLight.shadows);
        Assert.Equal(0, QualitySettings.antiAliasing);
        Assert.False(day.secondaryLight.gameObject.activeInHierarchy);
        Assert.True(RenderSettings.ambientLight == day.mourningAmbientColorFastRender);
    }

    // A school at x 0 swerves to local x 6; one further right (here under a shifted holder) to x 0.
    [Theory]
    [InlineData(0)]
    [InlineData(3)]
    public void FishEvadeAHazardAheadAndComeBackAtFinish(float x)
    {
        Load("Game");
        Run(0.1f);
        // The school is placed at the test's x, raised by the sea radius above Far.
        var row = Far + new Vector3(x, Scenes.SeaRadius, 0);
        var holder = new GameObject("Holder").transform;
        holder.position = new Vector3(x, 0, 0);
        // For x 3 the holder is shifted by the same 3, so the copy's world x matches x while its
        // local x starts at 0.
        var fish = Copy(Get<SpawnerBehaviour>().fishes[0], row, holder);
        // A rock 4 units ahead on z is the hazard.
        Copy(Piece("Rock"), row + new Vector3(0, 0, 4));
        var swim = fish.GetComponentsInChildren(typeof(AnimalsBehaviour)).Cast<AnimalsBehaviour>().Single();
        float widest = 0;
        // Over 30 frames (half a second) this records the largest sideways distance from the
        // starting x.
        for (int i = 0; i < 30; i++, Engine.Step(1 / 60f)) widest = System.Math.Max(widest, System.Math.Abs(fish.transform.position.x - x));
        Assert.True(swim.stopRaycast);
        Assert.True(widest > 1);
        float yaw = swim.transform.eulerAngles.y;
        Run(2);
        Assert.Equal(x, fish.transform.position.x, 2);
        // The wrapped difference means the yaw has turned back 100 degrees from its value
        // mid-swerve, for example from 30 to 290.
        Assert.Equal(100, (yaw - swim.transform.eulerAngles.y + 360) % 360, 1);
    }

    [Fact]
    public void PropsStartARandomClipAtARandomTimeAndSpeedTiltAndShift()
    {
        Load("Game");
        Run(0.1f);
        var spawner = Get<SpawnerBehaviour>();
        var algae = Copy(spawner.algae, Far).transform.GetChild(0);
        var starfishes = Copy(spawner.starfishes, Far);
        Engine.Step(1 / 60f);
        // Exactly one clip is expected to be enabled: the one picked at random.
        var state = algae.animation.Cast<AnimationState>().Single(s => s.enabled);
        Assert.InRange(state.speed, 0.8f, 1.2f);
        Assert.InRange(state.time, 0.1f, state.length);
        float tilt = starfishes.transform.localEulerAngles.x;
        // localEulerAngles wraps negative angles, so a tilt of -3 reads as 357; both ends count as
        // within 3 degrees.
        Assert.True(tilt <= 3 || tilt >= 357);
        Assert.NotEqual(0, starfishes.transform.position.x);
        Assert.InRange(starfishes.transform.position.x, -18, 18);
        Run(0.1f);
        // The Rand component is expected to remove itself once it has been applied.
        Assert.Null(algae.GetComponent<Rand>());
    }

    [Fact]
    public void CoinsGetRandomAnglesAndSpinFasterPerCheckpoint()
    {
        Load("Game");
        var coins = Get<CoinRotation>();
        Engine.Step(1 / 60f);
        // The three coins must start at three distinct angles.
        Assert.Equal(3, coins.coins.Select(c => c.localEulerAngles.y).Distinct().Count());
        float before = coins.coins[0].localEulerAngles.y;
        Engine.Step(1 / 60f);
        // Each frame at the default checkpoint turns a coin by 2 + 1/60 degrees; with
        // nextCheckPoint at 3 it turns by 5 + 1/60.
        Assert.Equal(2 + 1 / 60f, (coins.coins[0].localEulerAngles.y - before + 360) % 360, 2);
        SeaBehaviour.nextCheckPoint = 3;
        before = coins.coins[0].localEulerAngles.y;
        Engine.Step(1 / 60f);
        Assert.Equal(5 + 1 / 60f, (coins.coins[0].localEulerAngles.y - before + 360) % 360, 2);
    }

    [Fact]
    public void RelaxModeRemovesTheCoins()
    {
        GUISettingss.relaxMode = true;
        Load("Game");
        Run(0.1f);
        Assert.Equal(0, Find("Coins").transform.childCount);
    }

    [Fact]
    public void OthersMoveForwardOnVerticalInput()
    {
        Load("Game");
        var others = Find("Others");
        // A Vertical input of -1 held for one second is expected to move Others by +1 on z.
        Input.axes["Vertical"] = -1;
        Run(1);
        Assert.Equal(1, others.transform.position.z, 2);
        Assert.True(others.animation["Idle 1"].enabled);
    }

    [Fact]
    public void EffectsRunAndSoundsTakeTheOptionsVolume()
    {
        GUISettingss.volumeFX = 0.8f;
        Load("Game");
        Run(1);
        // Of the three bubble particles, two are expected to have energy 1 and one 0.
        Assert.Equal(new[] { 1f, 1f, 0f }, Find("Bubbles").particleEmitter.particles.Select(p => p.energy));
        Assert.True(Find("TOXIC WASTE").renderer.material.mainTextureOffset.y > 0);
        Assert.True(Find("Nubes").renderer.materials[2].mainTextureOffset.x > 0);
        Assert.Equal(0.05f * Mathf.Sin(Time.time), Find("Underwater Waves").renderer.material.mainTextureOffset.x, 4);
        // With volumeFX at 0.8, WindLoop and ElectricSound are expected at half that (0.4), while
        // CoinSound and WaterRun get the full 0.8.
        Assert.Equal(new[] { 0.4f, 0.4f, 0.8f, 0.8f }, new[] { "WindLoop", "ElectricSound", "CoinSound", "WaterRun" }.Select(n => Find(n).audio.volume));
        Assert.True(Physics.gravity == new Vector3(-9.8f, 0, 0));
        var gas = Find("Toxic Gas");
        // After fadeIt is set, 0.3 s must bring every colour key to zero alpha and the component
        // must have removed itself.
        gas.GetComponent<ToxicGasAlpha>().fadeIt = true;
        Run(0.3f);
        Assert.All(gas.GetComponent<ParticleAnimator>().colorAnimation, c => Assert.Equal(0, c.a));
        Assert.Null(gas.GetComponent<ToxicGasAlpha>());
    }
}
