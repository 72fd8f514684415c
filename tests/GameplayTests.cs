/*
 * Gameplay tests load a level with Scene.Play, or the scene with Scene.Load, then let Driver.Run
 * pass game time and assert on object states, Time.timeScale and static events. Each test
 * subscribes to the handlers' static events before loading, so nothing raised during the first
 * frames is missed. Sounds and links show up as printed lines, which Scene.Printed counts, and
 * Clones counts spawned objects by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests
{
    [Fact]
    public void ObjectiveDialogueShowsTheObjectiveAndOkShowsTheControls()
    {
        GameObject shown = null;
        ObjectiveDialogueHandler.ShowControls += dialogueReference => shown = dialogueReference;
        Scene.Play(1);
        ObjectiveDialogueHandler dialogue = Driver.Find<ObjectiveDialogueHandler>();
        Driver.Run(1.1f);
        Assert.Equal("Rescue the injured person.", dialogue.objectiveTextField.text);
        Assert.Equal(1, Scene.Printed("Sound: dialogueBox"));

        // Set to 0 first, so the next assert shows that OkButtonClicked itself restores 1.
        Time.timeScale = 0;
        dialogue.OkButtonClicked();
        Assert.Equal(1, Time.timeScale);
        Assert.Same(dialogue.gameObject, shown);
        Assert.All(dialogue.commoncontrols, control => Assert.True(control.activeSelf));
    }

    [Fact]
    public void PauseResumesAndBothRestartAndHomeRaiseRestartButOnlyRestartSetsPlayLevel()
    {
        int restarts = 0;
        GameObject controls = null;
        PauseHandler.OnRestartPressed += () => restarts++;
        PauseHandler.ShowGameControls += dialogueReference => controls = dialogueReference;
        Scene.Play(1);
        PauseHandler pause = Driver.Find<PauseHandler>();
        pause.gameObject.SetActive(true);
        Time.timeScale = 0;
        pause.ResumeClicked();
        Assert.Equal(1, Time.timeScale);
        Assert.True(pause.jetmap.activeSelf && !pause.gameObject.activeSelf);
        Assert.Same(pause.gameObject, controls);

        // Cleared first: HomeClicked must leave it false and only RestartClicked sets it, though
        // both raise OnRestartPressed, which gives the count of 2.
        GameConstants.PlayLevel = false;
        pause.HomeClicked();
        Assert.False(GameConstants.PlayLevel);
        pause.RestartClicked();
        Assert.True(GameConstants.PlayLevel);
        Assert.Equal(2, restarts);
    }

    [Fact]
    public void MiniGunHurtsAndTracksTheEnemyOnlyWhileFiringThenOnlyMarksTheWallAndStops()
    {
        int hits = 0;
        MiniGun_FireScript_Handler.GunBulletsFired += target => hits++;
        Scene.Play(3);
        MiniGun_FireScript_Handler gun = Driver.Find<MiniGun_FireScript_Handler>();
        CharacterDamage enemy = Driver.Find<CharacterDamage>();
        MeshRenderer flash = gun.miniGun_FrontSideRotator.transform.GetChild(0).GetComponent<MeshRenderer>();
        ParticleSystem tracer = gun.bulletTracer.GetComponent<ParticleSystem>();
        // With no firing for half a second the enemy keeps all 100 points; half a second of fire
        // then costs 30 points, leaves four shell clones and turns the front rotator a full 360
        // degrees.
        Driver.Run(0.5f);
        Assert.Equal(100, enemy.hitPoints);
        gun.fireButton_State(true);
        Driver.Run(0.5f);
        Assert.Equal(70, enemy.hitPoints);
        Assert.Equal(4, Clones("emptyshells(Clone)"));
        Assert.Equal(360, gun.miniGun_FrontSideRotator.transform.rotation.eulerAngles.z, 1);
        Assert.True(flash.enabled && tracer.emission.enabled && SoundManager.instance.miniGunSource.isPlaying && gun.cam.isShakeRunning);

        // Beside the line of fire the enemy takes no damage, while the gun's parent turns to 14.04
        // degrees, the angle atan(5/20).
        enemy.transform.position = new Vector3(5, 0, 20);
        Driver.Run(0.5f);
        Assert.Equal(70, enemy.hitPoints);
        Assert.Equal(14.04f, gun.ParentTransform.rotation.eulerAngles.y, 0.01f);

        enemy.transform.position = new Vector3(0, 0, 20);
        Driver.Run(1.2f);
        Assert.False(enemy.gameObject.activeSelf);
        Assert.Equal(0, enemy.hitPoints);
        // After the kill the enemy moves to the other side; hits is reset so this stretch shows no
        // GunBulletsFired and the parent back at 0, while fire particles still spawn.
        enemy.transform.position = new Vector3(-5, 0, 20);
        hits = 0;
        Driver.Run(1.1f);
        Assert.Equal(0, gun.ParentTransform.rotation.eulerAngles.y, 0.01f);
        Assert.Equal(0, hits);
        Assert.NotEqual(0, Clones("fireParticle(Clone)"));

        // Releasing fire must switch off the flash, tracer, sound and shake within 1.1 s and leave
        // no fire particles.
        gun.fireButton_State(false);
        Driver.Run(1.1f);
        Assert.False(flash.enabled || tracer.emission.enabled || SoundManager.instance.miniGunSource.isPlaying || gun.cam.isShakeRunning);
        Assert.Equal(0, Clones("fireParticle(Clone)"));
    }

    [Fact]
    public void OnlyTheFirstContactWithThePickUpSpotSwitchesThePersons()
    {
        int picks = 0;
        PickUpHandler.OnPickingPosition += () => picks++;
        Scene.Play(9);
        PickUpHandler spot = Driver.Find<PickUpHandler>();
        PersonSwitchingHandler persons = Driver.Find<PersonSwitchingHandler>();
        Transform player = Driver.Find("Player").transform;
        Vector3 away = player.position;
        // Two enter-and-leave cycles of 0.1 s each; a single pick in total shows that the second
        // contact is ignored.
        for (int contact = 0; contact < 2; contact++)
        {
            player.position = spot.transform.position;
            Driver.Run(0.1f);
            player.position = away;
            Driver.Run(0.1f);
        }
        Assert.Equal(1, picks);
        Assert.True(spot.finalSpot.activeSelf && !spot.mapPoint.activeSelf);
        Assert.False(spot.transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().enabled);
        Assert.False(persons.level1LyingPerson.activeSelf);
        Assert.True(persons.level1PersonInHand.activeSelf && !persons.level2PersonInHand.activeSelf);
    }

    [Fact]
    public void SwitchingFollowsTheLevelTableAndHidePersonInHandHidesLevels14And15Only()
    {
        Scene.Play(16);
        PersonSwitchingHandler persons = Driver.Find<PersonSwitchingHandler>();
        // Levels 14, 15 and 16 in turn on a level-16 scene; HidePersonInHand must then hide the
        // level 14 and 15 persons only.
        foreach (int level in new[] { 14, 15, 16 })
        {
            GameConstants.currentLevel = level;
            persons.SwitchPersons();
        }
        Assert.False(persons.level14LyingPerson2.activeSelf || persons.level16LyingPerson1.activeSelf);
        persons.HidePersonInHand();
        Assert.False(persons.level14PersonInHand.activeSelf || persons.level15PersonInHand.activeSelf);
        Assert.True(persons.level16PersonInHand.activeSelf);
    }

    [Fact]
    public void RoadAccidentCutSceneWalksHitsThenHandsOverTheInjuredPerson()
    {
        int objectives = 0;
        PersonHitHandler.ShowLevelObjective += () => objectives++;
        Scene.Play(4);
        PersonHitHandler accident = Driver.Find<PersonHitHandler>();
        // Timeline: at 2.5 s the car is hidden and the cut-scene sound plays, at 4 s the walker
        // has started along x, and at 7.5 s it stands at x = 4 with the wheels stopped, one ouch
        // and no objective yet.
        Driver.Run(2.5f);
        Assert.False(accident.trafficCar.activeSelf);
        Assert.True(SoundManager.instance.cutSceneSource.isPlaying);
        Driver.Run(1.5f);
        Assert.InRange(accident.walkingPerson.transform.position.x, 0.1f, 1);
        Driver.Run(3.5f);
        Assert.Equal(4, accident.walkingPerson.transform.position.x, 0.1f);
        Assert.False(accident.wheelAnims[0].isPlaying);
        Assert.Equal(1, Scene.Printed("Sound: ouch"));
        Assert.Equal(0, objectives);

        // Six more seconds close the cut scene and hand over to the picking spot and the real
        // injured person, raising the objective once.
        Driver.Run(6);
        Assert.False(accident.cutSceneCam.activeSelf || accident.walkingPerson.activeSelf || SoundManager.instance.cutSceneSource.isPlaying);
        Assert.True(accident.pickingSpot.activeSelf && accident.realInjuredPerson.activeSelf && accident.trafficCar.activeSelf);
        Assert.Equal(1, objectives);
    }

    [Fact]
    public void ITweenSamplesMoveAndTurnAndTheInfoLinkOpens()
    {
        Scene.Load();
        Transform move = Driver.Find<MoveSample>().transform, rotate = Driver.Find<RotateSample>().transform;
        // Times are chosen so the mover is at x = 2 after 1.1 s, the rotator near 90 degrees at
        // 1.4 s and the mover back near 0 at 2.1 s.
        Driver.Run(1.1f);
        Assert.Equal(2, move.position.x, 0.01f);
        Driver.Run(0.3f);
        Assert.Equal(90, rotate.rotation.eulerAngles.x, 0.5f);
        Driver.Run(0.7f);
        Assert.InRange(move.position.x, 0, 0.01f);

        // The single bracketed GUI entry is the link button; clicking it and running one frame
        // must print its URL once through Application.OpenURL.
        string link = Driver.Gui.Single(item => item.StartsWith("[")).Trim('[', ']');
        Driver.Click(link);
        Driver.Run(Driver.FrameStep);
        Assert.Equal(1, Scene.Printed("Open URL: " + link));
    }

    [Fact]
    public void ParticleMultiplierScalesEveryChildSystem()
    {
        Scene.Load();
        ParticleSystem[] systems = Driver.Find<UnityStandardAssets.Effects.ParticleSystemMultiplier>().GetComponentsInChildren<ParticleSystem>();
        Assert.Equal(2, systems.Length);
        Assert.All(systems, system => Assert.True(system.startSize == 2 && system.startSpeed == 10));
    }

    /// <summary>
    /// Counts by exact name, so only clones such as "emptyshells(Clone)" are tallied.
    /// </summary>
    static int Clones(string name)
    {
        return Driver.Objects.Count(o => o.name == name);
    }
}
