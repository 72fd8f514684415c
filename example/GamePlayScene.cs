/*
 * Builds the GamePlay scene's object tree in code: menu roots, a level-selection screen whose
 * robotSelection placeholder parents the whole gameplay, a LevelHandler with one LevelModel per
 * level, and loose sample and effect objects. Each script is made with Add, given the values this
 * scene needs, then passed to Fill. Fill gives placeholders only to public fields that are still
 * null, so anything assigned before Fill keeps its value. Build runs inside Driver.Load while
 * building is set, so no Awake or OnEnable fires until the tree is complete. After that, only
 * scripts in active hierarchies wake.
 */
using System.Linq;
using System.Reflection;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Effects;

/// <summary>
/// The GamePlay scene as Unity's inspector wires it. Missing art and sound are blank placeholders.
/// </summary>
public static class GamePlayScene
{
    /// <summary>
    /// An index in neither rescueLevels nor dualLevels becomes a shooting level. Only the indices
    /// in cutSceneLevels get CutScene and PlayContent children.
    /// </summary>
    static readonly int[] rescueLevels = { 1, 2, 4, 6, 7, 9, 11, 12, 13, 14, 15, 16 };
    static readonly int[] dualLevels = { 0, 5, 10 };
    static readonly int[] cutSceneLevels = { 0, 3, 4, 5, 10, 11, 12 };

    public static void Build()
    {
        // Fill adds each of the four AudioSource fields as a separate component on this one
        // object, and gives each clip field a blank clip named after the field.
        Fill(Add<SoundManager>("SoundManager", null));
        LoadingHandler loading = Add<LoadingHandler>("Loading", null);
        loading.LoadingLayer = loading.gameObject.AddComponent<Image>();
        // Fully opaque black; Program.Show reports this layer for as long as its alpha is above
        // zero.
        loading.LoadingLayer.color = new Color(0, 0, 0, 1);
        loading.alphaDecreaseAmount = 0.05f;

        MainMenuLive live = Fill(Add<MainMenuLive>("MainMenuLive", null));
        // Fill creates GameObject fields hidden, so the two that must show with the menu are
        // switched on afterwards.
        live.robot.SetActive(true);
        live.robocam.SetActive(true);
        MainMenuHandler menu = Add<MainMenuHandler>("MainMenu", null);
        LevelSelectionScript selection = Add<LevelSelectionScript>("LevelSelection", null);
        selection.gameObject.SetActive(false);
        // Set before Fill(menu), so Fill leaves this field alone and the menu points at the real
        // selection screen, not a placeholder.
        menu.levelSelection = selection.gameObject;
        Fill(menu);

        selection.simpleLevels = Obj("SimpleLevels", selection.transform);
        selection.levelCards = selection.simpleLevels.transform;
        // Cards 0 to TotalLevels, 17 in all. Each card's child 0 is Lock, and Program reads that
        // child's active state as the card being locked.
        for (int i = 0; i <= GameConstants.TotalLevels; i++)
        {
            Transform card = Obj("Card" + i, selection.levelCards).transform;
            Obj("Lock", card);
            Obj("LockIcon", card);
        }
        // The one card above TotalLevels sits under Contracts, not SimpleLevels, matching the
        // extra level Build adds to the LevelHandler.
        Obj("Card17", Obj("Contracts", selection.transform).transform);
        Fill(selection);
        selection.unlockAllButton.SetActive(true);

        // The robot-selection screen's own script is not in the project: activating it starts
        // the gameplay below it.
        Transform game = selection.robotSelection.transform;
        // The Player is 10 units from PickUpSpot, more than the radii sum 0.5 + 1.5 = 2, so no
        // trigger fires until Program moves the Player onto the spot.
        Body(Obj("Player", game), new Vector3(10, 0, 0), 0.5f, false).tag = "Player";
        PickUpHandler pickUp = Body(Obj("PickUpSpot", game), new Vector3(10, 0, 10), 1.5f, true).AddComponent<PickUpHandler>();
        Obj("Marker", pickUp.transform);
        Add<SkinnedMeshRenderer>("WaitingPerson", pickUp.transform);
        Fill(pickUp).mapPoint.SetActive(true);
        PersonSwitchingHandler persons = Fill(Add<PersonSwitchingHandler>("Persons", game));
        // Every public field whose name contains Lying is cast to GameObject and shown, undoing
        // the hidden state Fill gave it.
        foreach (FieldInfo field in typeof(PersonSwitchingHandler).GetFields().Where(f => f.Name.Contains("Lying")))
        {
            ((GameObject)field.GetValue(persons)).SetActive(true);
        }

        LevelHandler levels = Add<LevelHandler>("LevelHandler", game);
        for (int i = 0; i <= GameConstants.TotalLevels + 1; i++)
        {
            Level(levels.transform, i, pickUp.transform);
        }
        // Must come before the jetmap assignments below, which copy this placeholder jetMap into
        // the dialogue and the pause menu; before Fill it is still null.
        Fill(levels);

        ObjectiveDialogueHandler dialogue = Add<ObjectiveDialogueHandler>("ObjectiveDialogue", game);
        dialogue.objectiveTextField = dialogue.gameObject.AddComponent<Text>();
        // Fill leaves array fields alone, so these two controls are built here, hidden and without
        // a parent.
        dialogue.commoncontrols = new[] { Obj("Joystick", null, false), Obj("FireButton", null, false) };
        dialogue.jetmap = levels.jetMap;
        Fill(dialogue);
        PauseHandler pause = Add<PauseHandler>("PauseMenu", game);
        pause.gameObject.SetActive(false);
        pause.jetmap = levels.jetMap;

        MiniGun_FireScript_Handler gun = Add<MiniGun_FireScript_Handler>("MiniGun", game);
        // The gun object stays at the origin and RayEnd goes to z = 50, so the Enemy at z = 20 and
        // the Wall at z = 40 both lie on that line, with the Enemy nearer.
        Obj("RayEnd", gun.transform).transform.position = new Vector3(0, 0, 50);
        gun.startPosition = Obj("Muzzle", gun.transform).transform;
        gun.ParentTransform = gun.transform;
        gun.miniGun_FrontSideRotator = Obj("BarrelRotator", gun.transform);
        Add<MeshRenderer>("MuzzleFlash", gun.miniGun_FrontSideRotator.transform);
        gun.bulletTracer = Add<ParticleSystem>("BulletTracer", gun.transform).gameObject;
        gun.cam = Add<ShakeCamera>("GunCamera", game);
        gun.barrelRotationSpeed = 720;
        gun.gunOne = true;
        Fill(gun);
        GameObject enemy = Body(Obj("Enemy", game), new Vector3(0, 0, 20), 1, false);
        enemy.tag = "Enemy";
        // With CharacterDamage's defaults of 100 points and 1 per hit, it takes 100 hits before
        // the Enemy is hidden.
        enemy.AddComponent<CharacterDamage>();
        Body(Obj("Wall", game), new Vector3(0, 0, 40), 2, false).tag = "Envirenment";

        Add<MoveSample>("MoveSample", null);
        Add<RotateSample>("RotateSample", null);
        Add<SampleInfo>("SampleInfo", null);
        ParticleSystemMultiplier effect = Add<ParticleSystemMultiplier>("Explosion", null);
        effect.multiplier = 2;
        Add<ParticleSystem>("Sparks", effect.transform);
        Add<ParticleSystem>("Smoke", effect.transform);
    }

    /// <summary>
    /// Child N of the LevelHandler is level N; cut-scene levels hold the cut scene as child 1 and
    /// the play content as child 2.
    /// </summary>
    static void Level(Transform parent, int index, Transform pickingPosition)
    {
        // Created active, then hidden, so none of a level's scripts wake until something activates
        // that level.
        LevelModel model = Add<LevelModel>("Level" + index, parent);
        model.gameObject.SetActive(false);
        model.isRescueLevel = rescueLevels.Contains(index);
        model.isDualLevel = dualLevels.Contains(index);
        model.isShootingLevel = !model.isRescueLevel && !model.isDualLevel;
        // Worked examples: index 3 is a shooting level, 2 + 3 / 4 = 2, giving "Kill 2 criminals.";
        // index 5 is a dual level, 2 + 1 = 3, giving "Kill 3 criminals and rescue the injured
        // person."; index 17 is in neither list and needs 6.
        model.criminalCount = model.isRescueLevel ? 0 : 2 + index / 4;
        model.objectiveText = model.isRescueLevel ? "Rescue the injured person."
            : "Kill " + model.criminalCount + " criminals" + (model.isDualLevel ? " and rescue the injured person." : ".");
        // Start is child 0, which is why CutScene and PlayContent land at children 1 and 2.
        model.startPosition = Obj("Start" + index, model.transform).transform;
        model.pickingPosition = pickingPosition;
        if (!cutSceneLevels.Contains(index))
        {
            return;
        }
        GameObject cutScene = Obj("CutScene", model.transform, false);
        GameObject playContent = Obj("PlayContent", model.transform, false);
        // Only level 4 gets the road accident: a walker with an animator moving between two
        // waypoints, a wheel animation, and a traffic car inside the play content.
        if (index == 4)
        {
            PersonHitHandler accident = cutScene.AddComponent<PersonHitHandler>();
            accident.walkingPerson = Obj("WalkingPerson", cutScene.transform);
            accident.walkingPerson.AddComponent<Animator>();
            splineMove walk = accident.walkingPerson.AddComponent<splineMove>();
            walk.waypoints = new[] { Obj("Kerb", cutScene.transform).transform, Obj("RoadMiddle", cutScene.transform).transform };
            // Kerb stays at the origin, so the walk covers 4 units along x.
            walk.waypoints[1].position = new Vector3(4, 0, 0);
            accident.wheelAnims = new[] { Add<Animation>("Wheel", cutScene.transform) };
            accident.walkingDelay = 1;
            accident.hitDelay = 4;
            accident.trafficCar = Obj("TrafficCar", playContent.transform);
            accident.cutSceneCam = Obj("cutSceneCam", cutScene.transform);
            // Filled last, so the fields set above keep their values.
            Fill(accident);
        }
    }

    /// <summary>
    /// A null parent makes a root. While Build runs, neither the parenting nor SetActive wakes any
    /// script.
    /// </summary>
    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent;
        obj.SetActive(active);
        return obj;
    }

    static T Add<T>(string name, Transform parent) where T : Component, new()
    {
        return Obj(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Every body is a sphere of this radius at this world position. isTrigger decides whether
    /// overlaps with it raise OnTriggerEnter.
    /// </summary>
    static GameObject Body(GameObject obj, Vector3 position, float radius, bool isTrigger)
    {
        obj.transform.position = position;
        Collider collider = obj.AddComponent<Collider>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
        return obj;
    }

    /// <summary>
    /// Fills the component's unset public fields with named placeholders: hidden objects,
    /// points, sound sources and blank clips.
    /// </summary>
    static T Fill<T>(T component) where T : Component
    {
        // GetFields() with no flags returns public fields only, static ones included. Value-type
        // fields are never null, and fields of any type other than the four below, arrays
        // included, stay unset. Example: a null AudioClip field named ouch gets a new clip named
        // ouch.
        foreach (FieldInfo field in typeof(T).GetFields().Where(f => f.GetValue(component) == null))
        {
            if (field.FieldType == typeof(GameObject))
            {
                // Hidden and parentless, so the placeholder shows only if a script activates it.
                field.SetValue(component, Obj(field.Name, null, false));
            }
            else if (field.FieldType == typeof(Transform))
            {
                field.SetValue(component, Obj(field.Name, null).transform);
            }
            else if (field.FieldType == typeof(AudioSource))
            {
                field.SetValue(component, component.gameObject.AddComponent<AudioSource>());
            }
            else if (field.FieldType == typeof(AudioClip))
            {
                field.SetValue(component, new AudioClip(field.Name));
            }
        }
        return component;
    }
}
