// The scenes by build index, each made by a builder with blank art, and what every scene shares.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static bool registered;

    public static void Register()
    {
        if (registered) return;
        registered = true;
        Engine.RegisterScene("Splash", 0, Splash);
        Engine.RegisterScene("Menu", 1, Menu);
        Engine.RegisterScene("Tutorial", 2, Tutorial);
        Engine.RegisterScene("Game", 3, TwoPlayers);
        Engine.RegisterScene("PlayWithBot", 4, PlayWithBot);
        Engine.RegisterScene("Multiplayer", 5, Multiplayer);
        Engine.RegisterScene("Lobby", 6, Lobby);
        Prefabs();
        Resources.Register("rsfont", new Font("rsfont"));
    }

    static readonly Dictionary<string, Object> art = new Dictionary<string, Object>();
    /// <summary>A named blank sprite, the same one each time.</summary>
    public static Sprite Art(string name) => (Sprite)(art.TryGetValue(name, out var a) ? a : art[name] = new Sprite(name));
    public static AudioClip Clip(string name) => (AudioClip)(art.TryGetValue("clip " + name, out var a) ? a : art["clip " + name] = new AudioClip(name));
    public static Sprite[] Arts(string name, int count) { var s = new Sprite[count]; for (int i = 0; i < count; i++) s[i] = Art(name + i); return s; }
    public static AudioClip[] Clips(string name, int count) { var s = new AudioClip[count]; for (int i = 0; i < count; i++) s[i] = Clip(name + i); return s; }

    /// <summary>A new object under parent at local x,y.</summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var g = new GameObject(name);
        if (parent) g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, 0);
        if (!active) g.SetActive(false);
        return g;
    }

    /// <summary>A UI object with an Image of a blank sprite.</summary>
    public static Image Img(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        var image = Obj(name, parent, x, y, active).AddComponent<Image>();
        image.sprite = Art(name);
        return image;
    }

    /// <summary>A UI object with a Text.</summary>
    public static Text Txt(string name, Transform parent, float x = 0, float y = 0, string text = "")
    {
        var t = Obj(name, parent, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A button whose tap calls click.</summary>
    public static GameObject Btn(string name, Transform parent, float x, float y, System.Action click, bool active = true)
    {
        var image = Img(name, parent, x, y, active);
        image.gameObject.AddComponent<Button>().onClick = click;
        return image.gameObject;
    }

    /// <summary>SoundManager first (kept; its Start drops a later copy), then the camera.</summary>
    static void Common()
    {
        var sound = Obj("SoundManager").AddComponent<SoundManager>();
        sound.clips = Clips("sfx", 3);
        sound.musics = Clips("music", 3);
        sound.source = sound.gameObject.AddComponent<AudioSource>();
        sound.music = Obj("Music", sound.transform).AddComponent<AudioSource>();
        var cam = Obj("Main Camera", null, 0, 0);
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
    }

    static void Splash()
    {
        Common();
        Obj("Splash").AddComponent<global::Splash>();
    }
}
