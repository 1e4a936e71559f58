// The online scenes: Multiplayer (5), a match against another player through the game server, and
// Lobby (6), the shared room. Both reach the server stand-in at PHOTON_SERVER.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The match parts with their UI hidden behind the search screen until both tanks are
    /// in (PersonNetwork shows it); the manager object carries MultiplayerGameManager,
    /// PhotonMatchmaking, SetTerrain and the scene PhotonView (id 1) that SetTurn, SetMap and Death
    /// go through.</summary>
    static void Multiplayer()
    {
        // Started without the menu, no tank was chosen: the saved choice, as the online panel makes it.
        if (Tank.selected1 < 0) Tank.selected1 = PlayerPrefs.GetInt("tank1");
        var m = GameParts(isMultiplayer: true, isBotGame: false, onePlayer: true);
        m.ui.gameObject.SetActive(false);

        // The search screen: its blur plays the "matchmaking" animation; Cancel (or Escape) goes
        // back to the menu, leaving the server.
        var search = Obj("Search");
        search.AddComponent<Canvas>();
        search.AddComponent<Animation>();
        search.AddComponent<SearchBlurEffect>();
        Txt("Searching", search.transform, 0, 60, "Searching for an opponent").gameObject.AddComponent<Localization>().key = "SEARCHING";
        Txt("Stake", search.transform, 0, -20).gameObject.AddComponent<DrawMapCost>(); // the stake chosen in the menu
        SceneButton("Cancel", search.transform, 0, -120, "Menu").AddComponent<BackButton>();

        var gm = m.manager.AddComponent<MultiplayerGameManager>();
        foreach (var canvas in m.canvases) canvas.GetComponentInChildren<Button>(true).onClick += gm.Click;
        gm.playerPrefabName = "TankM";
        gm.a1 = m.a1; gm.a2 = m.a2;
        gm.canvases = m.canvases;
        gm.timeisup = m.timeisup;
        gm.show = m.ui.gameObject;
        gm.hide = search;
        m.manager.AddComponent<PhotonMatchmaking>();
        m.manager.AddComponent<SetTerrain>().terrains = m.terrains;
        m.manager.AddComponent<PhotonView>().viewID = 1;
    }

    /// <summary>Mathmaking joins the shared room "Lobby" and makes its player object there; Menu
    /// (or Escape) goes back.</summary>
    static void Lobby()
    {
        Common();
        Obj("Matchmaking").AddComponent<Mathmaking>();
        var ui = Obj("UI");
        ui.AddComponent<Canvas>();
        SceneButton("Menu", ui.transform, -600, 320, "Menu").AddComponent<BackButton>();
    }
}
