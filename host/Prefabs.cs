// The prefabs the scripts load by name: Tank, TankAI, TankM, Rocket0–Rocket4, player.
using UnityEngine;

public static partial class Scenes
{
    static void Prefabs()
    {
        var skins = new GameObject[5];
        for (int i = 0; i < 5; i++)
            skins[i] = Engine.Prefab(() => { var s = Spr("TankSkin" + i, null, 0, 0, "tank" + i); s.gameObject.AddComponent<Animator>(); return s.gameObject; });
        Resources.Register("Tank", Engine.Prefab(() => TankPrefab("Tank", skins)));
        Resources.Register("TankAI", Engine.Prefab(() =>
        {
            var g = TankPrefab("TankAI", skins);
            g.GetComponent<Tank>().bot = true;
            g.AddComponent<TankAI>();
            return g;
        }));
        Resources.Register("TankM", Engine.Prefab(() =>
        {
            var g = TankPrefab("TankM", skins);
            g.AddComponent<PhotonView>();
            g.AddComponent<PersonNetwork>();
            return g;
        }));
        // Per weapon: damage and splash range.
        float[,] stats = { { 20, 2 }, { 30, 2.5f }, { 25, 4 }, { 40, 3 }, { 60, 3.5f } };
        for (int i = 0; i < 5; i++)
            Resources.Register("Rocket" + i, Engine.Prefab(() => RocketPrefab(i, stats[i, 0], stats[i, 1])));
        Resources.Register("player", Engine.Prefab(() => { var g = Obj("player"); g.AddComponent<PhotonView>(); g.AddComponent<SpriteRenderer>().sprite = Art("player"); return g; }));
    }

    /// <summary>Tank / Barrel / Muzzle (FireUpRocket) and Aim (16 dots); a turn marker. The muzzle
    /// sits half a unit along minus the barrel's forward, its right axis pointing that way, so a
    /// barrel at angles (a,-90,0) shoots along (cos a, sin a).</summary>
    static GameObject TankPrefab(string name, GameObject[] skins)
    {
        var root = Obj(name);
        var tank = root.AddComponent<Tank>();
        root.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.5f);
        tank.barrealGraphics = Spr("Barrel", root.transform, 0, 0, "barrel0");
        tank.barreal = tank.barrealGraphics.transform;
        var muzzle = Obj("Muzzle", tank.barreal);
        muzzle.transform.localPosition = new Vector3(0, 0, -0.5f);
        muzzle.transform.localEulerAngles = new Vector3(0, 90, 0);
        muzzle.AddComponent<FireUpRocket>();
        // Unused dots park at the Aim's local forward, which is the barrel's pivot.
        var aim = Obj("Aim", tank.barreal);
        aim.transform.localPosition = new Vector3(0, 0, -1);
        aim.AddComponent<Aim>();
        for (int i = 0; i < 16; i++) Spr("Dot" + i, aim.transform, 0, 0, "dot", false);
        tank.selected = Spr("Marker", root.transform, 0, 1.2f, "marker");
        tank.skins = skins;
        tank.barrealskins = Arts("barrel", 5);
        return root;
    }

    /// <summary>Rocket (Rigidbody2D, box, PhotonView) / graphic / explosion (inactive).</summary>
    static GameObject RocketPrefab(int i, float damage, float range)
    {
        var root = Obj("Rocket" + i);
        var rocket = root.AddComponent<Rocket>();
        rocket.damage = damage;
        rocket.range = range;
        root.AddComponent<Rigidbody2D>().gravityScale = rocket.gravityMultiper;
        root.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        root.AddComponent<PhotonView>();
        var graphic = Spr("Graphic", root.transform, 0, 0, "rocket" + i);
        Spr("Explosion", graphic.transform, 0, 0, "explosion", false).gameObject.AddComponent<DestroyAfterTime>();
        return root;
    }
}
