// The Menu scene (build index 1): the main menu and its panels (play modes, tank and stake choice,
// shop, sound, daily bonus, sign-in, rewards), every script wired as its panel would be, blank art.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The main menu's RateBtn and the rate-us panel's RateUsYes both take this link, so the two
    /// OpenLink buttons open the same page.
    /// </summary>
    public const string RateLink = "https://store.example/tanks";

    /// <summary>
    /// Panels are made inactive before their contents, so Nav buttons can name a panel as soon as
    /// it exists. Scripts that are filled in later are reached through locals that the tap lambdas
    /// read only when a tap comes.
    /// </summary>
    static void Menu()
    {
        // Shorthand for the show and hide lists; A() is an empty list, so nothing is shown or
        // hidden on that side.
        GameObject[] A(params GameObject[] g) => g;
        // Adds T to the object that carries c, so the Text or Image that Txt or Img returns can
        // take a script directly.
        T Add<T>(Component c) where T : Component => c.gameObject.AddComponent<T>();
        // Adds a child Text named Label whose words come from the Localization key.
        void Label(Transform p, string key) => Add<Localization>(Txt("Label", p)).key = key;
        // A button whose tap calls click on the script T that it carries.
        T Tap<T>(string name, Transform p, float x, float y, Action<T> click, string key = null) where T : Component
        {
            // c is still null when the lambda is made, but the lambda reads it only at tap time,
            // after the component below has been added.
            T c = null;
            var b = Btn(name, p, x, y, () => click(c));
            if (key != null) Label(b.transform, key);
            // Assigns c and returns it in one step, so every later tap calls click on this same
            // component.
            return c = b.AddComponent<T>();
        }
        ShowHideButton SH(GameObject g, GameObject[] show, GameObject[] hide)
        {
            // This adds no tap of its own. It serves Logout and LoginMaster, which hold it as a
            // field, and the stake shop button, whose tap calls OnClick itself.
            var s = g.AddComponent<ShowHideButton>();
            s.show = show; s.hide = hide;
            return s;
        }
        GameObject Nav(string name, Transform p, float x, float y, GameObject[] show, GameObject[] hide, string key = null)
        {
            // The tap calls OnClick on the ShowHideButton this button carries, which uses the show
            // and hide lists set just below.
            var s = Tap<ShowHideButton>(name, p, x, y, h => h.OnClick(), key);
            s.show = show; s.hide = hide;
            return s.gameObject;
        }
        // A panel's back button: the tap and Escape go back.
        void Back(GameObject panel, GameObject[] show, bool shop = false) =>
            Nav(panel.name.Replace("Panel", "") + "Back", panel.transform, -560, 300, show, A(panel), "BACK").AddComponent<BackButton>().shopButton = shop;
        // Centred at x 0. The scene name is set right after the button is made, so it is in place
        // before any tap.
        GameObject ToScene(string name, Transform p, float y, string scene, string key)
        {
            var o = Tap<OpenSceneButton>(name, p, 0, y, b => b.OnClick(), key);
            o.scene = scene;
            return o.gameObject;
        }
        Image TankArt(int tank, string name, Transform p, bool fade)
        {
            var im = Img(name, p);
            // A negative index gives the random-tank art. The two-player chooser passes i - 1, so
            // its item 0 is random and items 1 to 5 show tanks 0 to 4.
            im.sprite = Art(tank < 0 ? "randomTank" : "tank" + tank);
            // Only the online and shop choosers fade, and FadeTank gets the tank index.
            if (fade) Add<FadeTank>(im).index = tank;
            return im;
        }
        // A Select: items on a scroll child that LeanTween moves, stat images, previous/next
        // buttons (SelectNext) and a drag area (ScrollDrag).
        Select Chooser(string name, Transform p, float y, int count, int stats, Func<int, string, Transform, Component> item)
        {
            var s = Obj(name, p, 0, y).AddComponent<Select>();
            // This is the last item's index: 5 for the six two-player items and 6 for the seven
            // stakes.
            s.maxSelected = count - 1;
            s.statsSprites = Arts("stat", 4);
            s.scroll = Obj(name + "Scroll", s.transform, 75, 0); // never at x 0, so startDir applies
            // Item i sits at 150·i − 75 inside the scroll. With the scroll at x 75, item 0 lands
            // on the Select's centre and each later item lies 150 further right.
            for (int i = 0; i < count; i++) item(i, name + i, s.scroll.transform).transform.localPosition = new Vector3(150 * i - 75, 0, 0);
            s.stats = new Image[stats];
            // Stat k sits at 100·k − 100, so three stats lie at −100, 0 and 100, below the items.
            // Choosers made with 0 stats get an empty array.
            for (int k = 0; k < stats; k++) s.stats[k] = Img(name + "Stat" + k, s.transform, 100 * k - 100, -90);
            // Prev sits at x −250 with direction −1, and Next at 250 with direction +1.
            foreach (int d in new[] { -1, 1 })
                Tap<SelectNext>(name + (d < 0 ? "Prev" : "Next"), s.transform, 250 * d, 0, n => n.OnClick()).direction = d;
            // The drag area reacts only to down and up through its EventTrigger, so the host's
            // down and up commands on it start and end a drag.
            var drag = Obj(name + "Drag", s.transform).AddComponent<ScrollDrag>();
            var trigger = drag.gameObject.AddComponent<EventTrigger>();
            trigger.down = drag.OnDragStart;
            trigger.up = drag.OnDragEnd;
            return s;
        }

        Common();
        Obj("Disconnect").AddComponent<Disconennect>();
        var canvas = Obj("Canvas");
        var ui = canvas.transform;
        canvas.AddComponent<Canvas>();
        // global:: picks the Menu script class, because inside Scenes the name Menu means this
        // method.
        canvas.AddComponent<global::Menu>();
        canvas.AddComponent<SwitchMusic>(); // the menu's music, index 0
        // kit is wired later to the shop's StarterKit button and to its time text.
        var kit = canvas.AddComponent<StartKitTimer>();

        // The animations.
        Add<RandomImage>(Img("Background", ui)).sprites = Arts("background", 3);
        Add<SunShine>(Img("Sun", ui, -450, 250));
        Add<Wave>(Img("Cloud", ui, 150, 280)).movement = new Vector3(60, 0, 0);
        // The moon turns about a pivot 100 px to its left, at (450, 250).
        var moon = Add<RotateAround>(Img("Moon", ui, 550, 250));
        moon.angularspeed = 1;
        moon.pivot = Obj("MoonPivot", ui, 450, 250).transform;
        Add<RandomSprite>(Img("Hero", ui, 0, -180)).sprites = new List<Sprite>(Arts("hero", 4));
        // The footer moves between two marker objects, FooterTop and FooterBottom, 90 px apart
        // vertically.
        var footer = Add<MenuFooterImage>(Img("Footer", ui, 0, -330));
        footer.startPos = Obj("FooterTop", ui, 0, -330).transform;
        footer.endPos = Obj("FooterBottom", ui, 0, -420).transform;
        // The gold text is also handed to SwitchScene further down.
        var gold = Txt("Gold", ui, 520, 320);
        Add<DrawGold>(gold);

        // Every panel starts inactive at the centre, so only MainMenu and the decorations are
        // active when the scene loads.
        GameObject Panel(string name) => Obj(name, ui, 0, 0, false);
        var main = Obj("MainMenu", ui);
        GameObject mode = Panel("ModePanel"), two = Panel("TwoPlayerPanel"), online = Panel("OnlinePanel"), shop = Panel("ShopPanel");
        GameObject daily = Panel("DailyBonusPanel"), video = Panel("VideoReward"), noVideo = Panel("NoVideo");
        GameObject share = Panel("ShareReward"), invite = Panel("InviteReward"), rate = Panel("RateUs");
        // Four blank 64×64 textures serve as rndAvatars for the ShareInvite Login, for LoginMaster
        // and for the Login on the Login object.
        var avatars = new Texture2D[4];
        for (int i = 0; i < 4; i++) avatars[i] = new Texture2D(64, 64) { name = "avatar" + i };
        // These two are set only when the Login object is made at the end. The sign-in taps read
        // them at tap time, by which point they are set.
        LoginMaster master = null;
        Login profile = null;

        // Main menu (SwitchScene opens another panel on a return from a match).
        var m = main.transform;
        // SwitchScene gets its choosers, panels, rate-us screen and gold text later, as each is
        // made.
        var switcher = main.AddComponent<SwitchScene>();
        Nav("PlayBtn", m, 0, 100, A(mode), A(main), "PLAY");
        Nav("MultiplayerBtn", m, 0, 0, A(online), A(main), "MULTIPLAYER");
        Nav("ShopBtn", m, 0, -100, A(shop), A(), "SHOP"); // the shop lies over the panel it opens from
        // The Quit button uses BackButton and sits in the top-left corner, like the panels' back
        // buttons.
        Tap<BackButton>("QuitBtn", m, -560, 300, b => b.OnClick(), "EXIT");
        Tap<OpenLink>("RateBtn", m, 560, -300, o => o.Click(), "RATE").link = RateLink;
        var sounds = Obj("SoundButtons", m, -560, -200);
        // With y scale 0 the sound buttons are hidden, and Show skips them, until OpenSoundButtons
        // opens its btnsParent.
        sounds.transform.localScale = new Vector3(1, 0, 1);
        Tap<OpenSoundButtons>("SoundToggle", m, -560, -300, o => o.Click()).btnsParent = sounds;
        foreach (bool music in new[] { true, false })
        {
            string what = music ? "music" : "sound";
            // Music sits 80 px above sound, and states holds the on art first, then the off art.
            var s = Tap<SoundButton>(music ? "MusicSwitch" : "SoundSwitch", sounds.transform, 0, music ? 80 : 0, b => b.Click());
            s.isMusicOrSound = music;
            s.states = new[] { Art(what + "On"), Art(what + "Off") };
        }
        AddGoldPreHour hour = null;
        // hour is null here and set two lines down; the GoldPerHour tap and the reward panels'
        // Collect taps read it only when tapped.
        var hourText = Txt("GoldPerHourText", Btn("GoldPerHour", m, 400, -200, () => hour.Collect()).transform);
        hourText.gameObject.AddComponent<AudioSource>();
        hour = Add<AddGoldPreHour>(hourText);
        // The video button is given both the reward panel and the no-video panel.
        var ads = Tap<RewardingVideo>("VideoBtn", m, 400, -300, r => r.ShowRewardedAd(), "FREEGOLD");
        ads.gameObject.AddComponent<ADCVideo>();
        ads.rewarding = video;
        ads.noVideo = noVideo;
        var social = Obj("ShareInvite", m, 400, 0).AddComponent<Login>();
        social.btn = true; // signs in without the tutorial
        social.rndAvatars = avatars;
        social.rewardObject = share;
        social.reward = invite;
        // deafultObject is the Share button itself; the Invite button is a separate child.
        social.deafultObject = Btn("ShareBtn", social.transform, 0, 50, () => social.Share());
        Label(social.deafultObject.transform, "SHARE");
        Label(Btn("InviteBtn", social.transform, 0, -50, () => social.InviteFriends()).transform, "INVITE");
        // Sign-in (Login, LoginAsGuest): the buttons, or the avatar with the name.
        var buttons = Obj("LoginButtons", m, -450, 200);
        // profile is the Login script on the Login object made at the end, not the ShareInvite one
        // above.
        var fb = Btn("FacebookLogin", buttons.transform, 0, 50, () => profile.LoginToFb());
        var google = Btn("GoogleLogin", buttons.transform, 0, 0, () => profile.LogInToGoogle());
        Label(Btn("GuestLogin", buttons.transform, 0, -50, () => profile.LoginAsGuestM()).transform, "GUEST");
        // The signed-in avatar starts inactive, and UserInfo gets the login button group as
        // loginBox.
        var avatar = Obj("Avatar", m, -450, 250, false);
        var info = avatar.AddComponent<UserInfo>();
        info.avatarBox = Obj("AvatarPicture", avatar.transform).AddComponent<RawImage>();
        Add<GetImage>(info.avatarBox);
        info.nameBox = Txt("UserName", avatar.transform, 100, 0);
        info.loginBox = buttons;
        var logout = Tap<Logout>("Logout", avatar.transform, 100, -50, l => l.Click(), "LOGOUT");
        // Logout's ShowHideButton hides the avatar and shows nothing.
        logout.showhide = SH(logout.gameObject, A(), A(avatar));

        // Play modes.
        Nav("TwoPlayersBtn", mode.transform, 0, 60, A(two), A(mode), "TWOPLAYERS");
        Back(mode, A(main));

        // Two players on one device: each chooses a tank, or a random one (index 0).
        foreach (int k in new[] { 1, 2 })
        {
            // Player 1's chooser sits above player 2's, at y 150 and −100. Each has six items (the
            // first random) and three stats.
            var s = Chooser("Tank" + k + "Choice", two.transform, k == 1 ? 150 : -100, 6, 3, (i, n, p) => TankArt(i - 1, n, p, false));
            s.hasRnd = true;
            var st = s.gameObject.AddComponent<SelectTank>();
            st.tankIndex = k;
            st.modifer = -1;
            // SwitchScene keeps player 1's chooser as selection11 and player 2's as selection12.
            if (k == 1) switcher.selection11 = s; else switcher.selection12 = s;
        }
        ToScene("PlayGame", two.transform, -300, "Game", "PLAY");
        Back(two, A(mode));

        // Online: tank and stake, Play only with the tank owned and gold for the stake.
        var on = online.transform;
        // Five tanks that fade, with no random item, unlike the two-player choosers.
        var tank = Chooser("TankChoice", on, 150, 5, 3, (i, n, p) => TankArt(i, n, p, true));
        tank.gameObject.AddComponent<SelectTank>();
        switcher.selection1 = tank;
        // The last stake is null. Its item is made with no words of its own and shows the ALLIN
        // key through Localization.
        var stakes = new[] { "¢25", "¢100", "¢500", "¢1000", "¢5000", "¢10000", null };
        var stake = Chooser("StakeChoice", on, -80, 7, 0, (i, n, p) =>
        {
            var t = Txt(n, p, 0, 0, stakes[i]);
            if (stakes[i] == null) Add<Localization>(t).key = "ALLIN";
            return t;
        });
        stake.gameObject.AddComponent<SelectMap>();
        var checker = online.AddComponent<MultiplayerStartChecker>();
        // MultiplayerStartChecker gets the Play button, which opens the Multiplayer scene, and the
        // shop button below.
        checker.button = ToScene("Play", on, -250, "Multiplayer", "PLAY");
        ShowHideButton toShop = null;
        SelectTankInShop inShop = null;
        // toShop and inShop are set only after this lambda is made. A tap first runs
        // SelectTankInShop.Click, then opens the shop.
        checker.shopButton = Btn("StakeShopBtn", on, 250, 250, () => { inShop.Click(); toShop.OnClick(); }, false);
        Label(checker.shopButton.transform, "SHOP");
        toShop = SH(checker.shopButton, A(shop), A());
        inShop = checker.shopButton.AddComponent<SelectTankInShop>();
        // inShop links the online TankChoice (selected) with the shop's TankShop chooser, which is
        // assigned to shop below.
        inShop.selected = tank;
        // Online sign-in (LoginMaster): its buttons, or the avatar that stays.
        var mpLogin = Obj("MpLogin", on, -450, 150);
        Btn("MpFacebookLogin", mpLogin.transform, 0, 50, () => master.LoginFacebook());
        Btn("MpGoogleLogin", mpLogin.transform, 0, 0, () => master.LoginGoogle());
        Label(Btn("MpGuestLogin", mpLogin.transform, 0, -50, () => master.LoginGuest()).transform, "GUEST");
        var mpAvatar = Obj("AvatarMp", on, -450, 250);
        var mpInfo = mpAvatar.AddComponent<UserInfo>();
        // Here the RawImage is on the avatar object itself, unlike the main menu's Avatar, which
        // uses a child picture.
        mpInfo.avatarBox = mpAvatar.AddComponent<RawImage>();
        mpInfo.nameBox = Txt("AvatarMpName", mpAvatar.transform, 100, 0);
        mpInfo.loginBox = mpLogin;
        Back(online, A(main));

        // Shop: tanks, weapons, gold packs, starter kit, no ads, restore.
        var sh = shop.transform;
        // The shop's tank chooser is also SelectTankInShop's shop, so the stake shop button can
        // act on both choosers.
        var tankShop = inShop.shop = Chooser("TankShop", sh, 200, 5, 3, (i, n, p) => TankArt(i, n, p, true));
        var buyTank = Img("BuyTank", sh, 0, 80).gameObject;
        var tankTrigger = buyTank.AddComponent<EventTrigger>();
        var bt = buyTank.AddComponent<BuyTank>();
        // BuyTank has no Button, so the host's click command reaches it through this
        // EventTrigger's click.
        tankTrigger.click = bt.Click;
        bt.pricetext = Txt("TankPrice", buyTank.transform);
        bt.owned = Txt("TankOwned", buyTank.transform, 0, -30).gameObject;
        bt.owned.AddComponent<Localization>().key = "OWNED";
        tankShop.gameObject.AddComponent<TankShopSelect>().buy = bt;
        // Weapon items use art weapon1 to weapon4, so item i shows weapon i + 1.
        var weaponShop = Chooser("WeaponShop", sh, -60, 4, 0, (i, n, p) =>
        {
            var im = Img(n, p);
            im.sprite = Art("weapon" + (i + 1));
            return im;
        });
        var bw = Tap<BuyWeapon>("BuyWeapon", sh, 0, -140, b => b.Click());
        bw.ammo = 1;
        bw.pricetext = Txt("WeaponPrice", bw.transform);
        bw.ownedtext = Txt("WeaponOwned", bw.transform, 0, -30);
        weaponShop.gameObject.AddComponent<WeaponShopSelect>().buy = bw;
        int x = -540;
        foreach (int v in new[] { 1000, 10000, 25000, 50000 })
        {
            // x grows by 180 before each use, which puts the packs at −360, −180, 0 and 180.
            var pack = Tap<Purchiser>("Gold" + v, sh, x += 180, -260, q => q.BuyConsumable());
            pack.value = v;
            Txt("Amount", pack.transform, 0, 0, "¢" + v);
        }
        var starter = Tap<Purchiser>("StarterKit", sh, 360, -260, q => q.BuyConsumable(), "STARTERKIT"); // value 0
        kit.button = starter.gameObject;
        kit.txt = Txt("StarterKitTime", starter.transform, 0, -30);
        Tap<Purchiser>("NoAds", sh, 540, -260, q => q.BuyNonConsumable(), "NOADS");
        Tap<Purchiser>("Restore", sh, 540, -330, q => q.RestorePurchases(), "RESTORE");
        // With shop set to true, the back button hides only the shop and shows nothing, so the
        // panel it was opened from is visible again.
        Back(shop, A(), true);

        // Daily bonus, reward and rate-us panels.
        Label(daily.transform, "DAILYBONUS");
        var days = new GameObject[3];
        // Three day cards sit at x −200, 0 and 200; their grey colour prints as grey in Show while
        // it stays opaque.
        for (int i = 0; i < 3; i++)
        {
            var card = Img("Day" + (i + 1), daily.transform, 200 * i - 200, 0);
            card.color = Color.gray;
            days[i] = card.gameObject;
        }
        Nav("DailyBonusClose", daily.transform, 250, 200, A(), A(daily));
        foreach (var panel in new[] { video, share, invite })
        {
            // Each panel name loses "Reward": VideoReward gives Video, ShareReward gives Share and
            // InviteReward gives Invite.
            string name = panel.name.Replace("Reward", "");
            panel.AddComponent<DrawPrize>();
            Txt(name + "Prize", panel.transform, 0, 40);
            // Collect adds gold through AddGoldPreHour, then its own OnClick hides the panel.
            var collect = Tap<ShowHideButton>(name + "Collect", panel.transform, 0, -60, s => { hour.AddGoldForVideo(); s.OnClick(); });
            collect.show = A();
            collect.hide = A(panel);
        }
        Label(noVideo.transform, "NOVIDEO");
        Nav("NoVideoClose", noVideo.transform, 250, 200, A(), A(noVideo));
        Label(rate.transform, "RATEUS");
        Tap<OpenLink>("RateUsYes", rate.transform, 0, -60, o => o.Click(), "RATE").link = RateLink;
        Nav("RateUsClose", rate.transform, 250, 200, A(), A(rate));
        switcher.rateUsScreen = rate;
        switcher.gold = gold.gameObject;
        // SwitchScene's scenes list holds the two-player panel first and the online panel second.
        switcher.scenes = A(two, online);

        var bonus = Obj("DailyBonus", ui).AddComponent<DailyBonus>();
        bonus.show = daily;
        bonus.objects = days;
        // Made after MainMenu, so SwitchScene's Start comes before LoginMaster's.
        var login = Obj("Login", ui);
        master = login.AddComponent<LoginMaster>();
        master.login = mpLogin;
        master.avatar = mpAvatar;
        master.rndAvatars = avatars;
        master.showHide = SH(login, A(), A()); // no panel changes: LoginMaster swaps MpLogin and AvatarMp
        // LoginMaster and this Login share the Login object; the main menu's sign-in buttons reach
        // this one.
        profile = login.AddComponent<Login>();
        profile.rndAvatars = avatars;
        // LoginAsGuest gets the main menu's Facebook and Google buttons and the signed-in avatar.
        var guest = login.AddComponent<LoginAsGuest>();
        guest.fbLoginBtn = fb;
        guest.googleLoginBtn = google;
        guest.avatar = avatar;

        // A sprite object at world (−3, 3), outside the canvas, carries TestingRigidbodyCS.
        var sphere = Obj("Sphere1", null, -3, 3);
        sphere.AddComponent<SpriteRenderer>().sprite = Art("sphere");
        sphere.AddComponent<TestingRigidbodyCS>();
    }
}
