// The match scenes: Tutorial (2), Game (3, two players on one device) and PlayWithBot (4), made by
// one builder. GameParts makes what every match shares, the Multiplayer scene's too. The world is
// x -13.3…13.3, y -7.5…7.5; the UI is in screen pixels from the screen's centre.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>What a match's manager script is wired to. manager is made last (its Start needs
    /// the other parts started) and has no script yet.</summary>
    public class MatchParts
    {
        public GameObject manager, timeisup;
        public Transform ui;
        public GameObject[] canvases, terrains;
        public ProfileAvatar a1, a2;
        public Weapons weapons;
    }

    static void Tutorial() => Match(true, true);
    static void TwoPlayers() => Match(false, false);
    static void PlayWithBot() => Match(false, true);

    static void Match(bool tutorial, bool bot)
    {
        // The Tutorial's Weapons panel stays offline, as its steps (Aim, Rocket) read it.
        var m = GameParts(bot && !tutorial, bot, bot);
        var gm = m.manager.AddComponent<GameManager>();
        // A win canvas's Menu button also calls Click (sometimes an interstitial).
        foreach (var canvas in m.canvases) canvas.GetComponentInChildren<Button>(true).onClick += gm.Click;
        gm.tutorial = tutorial;
        gm.bot = bot;
        gm.switchScene = bot ? 2 : 1;
        gm.a1 = m.a1; gm.a2 = m.a2;
        m.a2.defaultPhoto = true; // the other player here is not the one signed in
        gm.canvases = m.canvases;
        gm.timeisup = m.timeisup;
        m.manager.AddComponent<SetTerrain>().terrains = m.terrains;
        if (!tutorial) return;
        var show = Obj("Tutorial", m.ui, 0, 150).AddComponent<TutorialShow>();
        string[] steps = { "Hold an arrow to drive", "Drag on the field to aim", "Let go to fire" };
        show.tutorials = steps.Select((s, i) => Txt("TutorialStep" + i, show.transform, 0, 0, s).gameObject).ToArray();
        show.tutorials[1].SetActive(false);
        show.tutorials[2].SetActive(false);
        show.blockers = new GameObject[0];
    }

    // Ground tops per terrain, 13 columns across the world; a rock stands on the middle one.
    static readonly float[][] grounds =
    {
        new[] { -4f, -4f, -3.9f, -3.8f, -3.8f, -3.9f, -4f, -3.9f, -3.8f, -3.8f, -3.9f, -4f, -4f },
        new[] { -4.6f, -4.5f, -4.3f, -4.1f, -3.8f, -3.5f, -3.2f, -3.5f, -3.8f, -4.1f, -4.3f, -4.5f, -4.6f },
        new[] { -3.2f, -3.4f, -3.6f, -3.9f, -4.2f, -4.5f, -4.8f, -4.5f, -4.2f, -3.9f, -3.6f, -3.4f, -3.2f },
    };

    /// <summary>Sound, camera, voices, UI (avatars, move buttons, control area, weapons, wind, Menu),
    /// terrains, spawn points and the manager object with its messages, win canvases and
    /// time-is-up banner. isMultiplayer/isBotGame go to Weapons, either to its buttons;
    /// onePlayer words the win canvases for the one player on this device.</summary>
    public static MatchParts GameParts(bool isMultiplayer, bool isBotGame, bool onePlayer)
    {
        var m = new MatchParts();
        Common();
        // An offline match (a bot game reached from the online search too) leaves Photon first.
        if (!isMultiplayer || isBotGame) Obj("Disconnect").AddComponent<Disconennect>();
        Obj("MatchMusic").AddComponent<SwitchMusic>().index = 1;
        var voice = Obj("VoiceManager").AddComponent<VoiceManager>();
        voice.gameObject.AddComponent<AudioSource>();
        foreach (var f in typeof(VoiceManager).GetFields().Where(f => f.FieldType == typeof(List<AudioClip>)))
            f.SetValue(voice, Clips(f.Name, 3).ToList());

        var ui = m.ui = Obj("UI").transform;
        ui.gameObject.AddComponent<Canvas>();
        var area = Img("ControlArea", ui);
        area.color = new Color(1, 1, 1, 0);
        var control = area.gameObject.AddComponent<Control>();
        var trigger = area.gameObject.AddComponent<EventTrigger>();
        trigger.down = control.Down;
        trigger.up = control.Up;
        m.a1 = Avatar("Player1", ui, -420, -9);
        m.a2 = Avatar("Player2", ui, 420, 9);
        foreach (var (name, x, way) in new[] { ("MoveLeft", -570f, -1f), ("MoveRight", -450f, 1f) })
        {
            var button = Img(name, ui, x, -300);
            var move = button.gameObject.AddComponent<Movement>();
            move.movement = way;
            move.def = Art(name);
            move.hov = Art(name + "Held");
            var t = button.gameObject.AddComponent<EventTrigger>();
            t.down = move.Enter;
            t.up = move.Exit;
        }

        // Weapons / WeaponCount (its first Text), WeaponsButton (frame) / SelectedWeapon, WeaponMask
        // / Weapon0–4 (each with its count): the mask is active, and the buttons can be tapped, only
        // while the list is shown; hidden, they are slid out to the left.
        var weapons = m.weapons = Obj("Weapons", ui, 380, -300).AddComponent<Weapons>();
        weapons.isMultiplayer = isMultiplayer;
        weapons.isBotGame = isBotGame;
        Txt("WeaponCount", weapons.transform, 30, -30);
        weapons.selectedImage = Img("SelectedWeapon", Btn("WeaponsButton", weapons.transform, 0, 0, weapons.OnClick).transform);
        weapons.weaponIcons = Arts("weapon", 5);
        weapons.mask = Img("WeaponMask", weapons.transform, -60, 0, false).gameObject;
        for (int i = 0; i < 5; i++)
        {
            var b = Img("Weapon" + i, weapons.mask.transform, -300, 0).gameObject.AddComponent<WeaponButton>();
            b.weaponIndex = i;
            b.isMultiplayer = isMultiplayer || isBotGame; // every match against the bot counts weapons
            Txt("Count", b.transform, 20, -20);
        }

        var wind = Obj("Wind", ui, 0, 320).AddComponent<Wind>();
        wind.pBar = Img("WindPlus", wind.transform, 40, 0).transform;
        wind.mBar = Img("WindMinus", wind.transform, -40, 0).transform;
        SceneButton("Menu", ui, -600, 320, "Menu").AddComponent<BackButton>();

        m.terrains = new GameObject[grounds.Length];
        float w = 26.6f / 13;
        for (int t = 0; t < grounds.Length; t++)
        {
            var terrain = m.terrains[t] = Spr("Terrain" + t, null, 0, 0, "terrain" + t, false).gameObject;
            for (int c = 0; c < 13; c++)
            {
                float top = grounds[t][c];
                var ground = Obj("Ground" + c, terrain.transform, -13.3f + w * (c + 0.5f), (top - 7.5f) / 2);
                ground.tag = "Ground";
                ground.AddComponent<BoxCollider2D>().size = new Vector2(w, top + 7.5f);
            }
            var rock = Spr("Rock", terrain.transform, 0, grounds[t][6] + 0.8f, "rock").gameObject;
            rock.AddComponent<Rock>();
            rock.AddComponent<BoxCollider2D>().size = new Vector2(1, 1.6f);
        }

        var manager = m.manager = Obj("GameManager");
        Obj("Message", manager.transform, 0, 6.5f).AddComponent<TextMesh>();
        m.canvases = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            var canvas = m.canvases[i] = Obj($"Player{i + 1}Wins", manager.transform, 0, 0, false);
            canvas.AddComponent<Canvas>();
            var title = Txt("Title", canvas.transform, 0, 60, onePlayer ? (i == 0 ? "You win!" : "You lose") : $"Player {i + 1} wins!");
            if (onePlayer) title.gameObject.AddComponent<Localization>().key = i == 0 ? "YOUWIN" : "YOULOSE";
            SceneButton("Menu", canvas.transform, 0, -60, "Menu");
        }
        m.timeisup = Txt("TimeIsUp", manager.transform, 0, 120, "Time is up!").gameObject;
        m.timeisup.SetActive(false);
        return m;
    }

    /// <summary>A player's panel: picture, total time, hp and fuel bars, turn timer; and where
    /// the player's tank comes in (x in world units, above the ground).</summary>
    static ProfileAvatar Avatar(string name, Transform ui, float x, float spawnX)
    {
        var a = Obj(name, ui, x, 310).AddComponent<ProfileAvatar>();
        a.pos = Obj(name + "Spawn", null, spawnX, 1).transform;
        a.profileImage = Obj("Picture", a.transform, -170, 0).AddComponent<RawImage>();
        a.timerImage = Img("Timer", a.transform, -170, 0);
        a.timerImage.gameObject.AddComponent<Animation>();
        a.timerImage.gameObject.AddComponent<AudioSource>();
        a.timebox = Txt("Time", a.transform, 0, 25);
        a.hpbar = Img("HpBar", a.transform, 0, 0).gameObject;
        a.fuelbar = Img("FuelBar", a.transform, 0, -20).gameObject;
        return a;
    }

    /// <summary>A button that opens a scene (OpenSceneButton).</summary>
    public static GameObject SceneButton(string name, Transform parent, float x, float y, string scene)
    {
        var g = Btn(name, parent, x, y, null);
        var open = g.AddComponent<OpenSceneButton>();
        open.scene = scene;
        g.GetComponent<Button>().onClick = open.OnClick;
        return g;
    }

    /// <summary>An object with a SpriteRenderer of a blank sprite.</summary>
    public static SpriteRenderer Spr(string name, Transform parent, float x, float y, string art, bool active = true)
    {
        var s = Obj(name, parent, x, y, active).AddComponent<SpriteRenderer>();
        s.sprite = Art(art);
        return s;
    }
}
