// The start: the engine's part and no more. It builds the objects that the scenes and prefabs
// hold, sends the engine's calls (Start, Update, OnClick, OnTriggerEnter), moves the clock frame
// by frame and prints what the game's scripts did. Art and sound are blank placeholders.
using System;
using TalsaVan;
using UnityEngine;

public static class Program {
    public static void Main() {
        // Reading Instance the first time creates CPlayerSetting on a new GameObject, and
        // AddComponent runs its Awake, which parses Resources/GameData.txt. That file must sit
        // beside the build, since Resources.Load gives null without it.
        CPlayerSetting setting = CMonoSingleton<CPlayerSetting>.Instance;
        // What the scenes before the arcade leave: the player's nation and the league chosen.
        string nation = setting.GameData.Characters[0].code;
        setting.SelectedCharacter[0] = nation;
        setting.SelectedArcadeLeague = 1;

        CArcade arcade = BuildArcade();
        // The host stands in for the engine here. SendMessage finds Start even though it is
        // protected, because Call also looks up non-public methods.
        arcade.gameObject.SendMessage("Start");
        // Fifteen frames of 0.02 s move the clock 0.3 s, so Invoke calls and coroutine waits that
        // fall due by then have run before the slots are printed.
        Frames(15);
        PrintArcade(arcade);

        // OnClick goes to the Back child of the slot named 1, and its UIButton runs the onClick
        // callbacks only while it is enabled.
        Click(arcade, 1);
        Console.WriteLine("clicked stage 1: stage {0}, opponent {1}", setting.SelectedArcadeStage, setting.SelectedCharacter[1]);

        arcade.OnClickNext();
        // LoadLevel only records the name, so the host reads it back and builds the scene itself
        // below.
        Console.WriteLine("level loaded: " + Application.loadedLevelName);
        if (Application.loadedLevelName != "GameScene")
            return;

        // Each scene singleton's Instance is set by its Awake, which AddComponent runs, so the
        // pitch, ball and dispatcher can be reached as soon as BuildPitch returns.
        NewGoalBox[] goalBoxes = BuildPitch();
        CSceneSingleton<CSoccerPitch>.Instance.GameOn = true;
        // This gives the ball a speed of 12 along x. The print after the goal shows its magnitude,
        // which is 12 unless the goal box changed it.
        CSceneSingleton<CSoccerBall>.Instance.rigidbody.velocity = new Vector3(12f, 0f, 0f);
        // Goal box 1 carries the tag Blue, team 1's colour name. The ball's Collider is passed as
        // the argument, as Unity would pass it to OnTriggerEnter.
        goalBoxes[1].gameObject.SendMessage("OnTriggerEnter", CSceneSingleton<CSoccerBall>.Instance.GetComponent<Collider>());
        Console.WriteLine("goal: ball speed {0}, score {1} : {2}", CSceneSingleton<CSoccerBall>.Instance.rigidbody.velocity.magnitude,
            CSceneSingleton<CSoccerPitch>.Instance._team[0].Score, CSceneSingleton<CSoccerPitch>.Instance._team[1].Score);
        // 100 frames of 0.02 s make the 2 seconds that the next line reports.
        Frames(100);
        Console.WriteLine("2 s later: ball speed {0}", CSceneSingleton<CSoccerBall>.Instance.rigidbody.velocity.magnitude);

        CWeapon weapon = BuildPlayer();
        weapon.Init();
        weapon.gameObject.SendMessage("Start");
        weapon.Fire(weapon.GetComponent<CFieldPlayer>(), new Vector3(0f, 1f, 0f), Vector3.forward, 0.5f, "Red", weapon.transform, null,
            new CWeaponInfo { bulletlife = 1f, bulletSpeed = 10f, bulletScaleTime = 0.5f, bulletStunForce = 2f, bulletStunRange = 3f });
        // Pools is keyed by the prefab component, so weapon.Bullet finds the pool its copies came
        // from. Spawn appends, so Spawned[0] is the first copy handed out.
        CBullet bullet = (CBullet)CObjectPool.Pools[weapon.Bullet].Spawned[0];
        // bullet.Bolt is the copy's own Bolt child, because Instantiate repoints references inside
        // the copied hierarchy.
        Console.WriteLine("bullet: tag {0}, layer {1}, at {2}, velocity {3}, stun {4}, bolt from {5}", bullet.tag, bullet.gameObject.layer,
            bullet.transform.position, bullet.rigidbody.velocity, bullet.StunForce, bullet.Bolt.StartObject.name);

        MeshMerge merge = BuildMerge();
        merge.gameObject.SendMessage("Start");
        Mesh mesh = merge.GetComponent<MeshFilter>().mesh;
        // Dividing triangles.Length by 3 counts triangles. If both parts here are merged, they
        // give 6 vertices and 6 / 3 = 2 triangles.
        Console.WriteLine("merged mesh: {0} vertices, {1} triangles, last vertex {2}", mesh.vertices.Length, mesh.triangles.Length / 3, mesh.vertices[mesh.vertices.Length - 1]);

        // The match is won 3 : 0; the game scene records it and the arcade screen comes back.
        setting.UserData.AddArcadePlay(nation, 3, 0, false, CArcadeClearType.STAGE, 1, 1);
        setting.UserData.UnlockGameMode();
        setting.UserData.UnlockChacracter(nation);
        // Save writes UserData as JSON to UserData.json under persistentDataPath, which in this
        // host is the program's own folder.
        setting.Save();
        setting.ClearArcadeStageNo = 1;
        // A new arcade screen with its own slots is built and started again, as happens on
        // returning to the scene.
        arcade = BuildArcade();
        arcade.gameObject.SendMessage("Start");
        Frames(100);
        PrintArcade(arcade);

        // Time.Step clears the pressed key, so Update must be sent before any further frame for
        // GetKeyDown(Escape) to see the press.
        Input.Press(KeyCode.Escape);
        arcade.gameObject.SendMessage("Update");
        Console.WriteLine("escape: level loaded: " + Application.loadedLevelName);
    }

    /// <summary>
    /// Each step moves the clock 0.02 s, which is 50 frames a second, and runs whatever Invoke or
    /// coroutine has fallen due.
    /// </summary>
    public static void Frames(int count) {
        for (int i = 0; i < count; i++)
            Time.Step(0.02f);
    }

    public static Transform Slot(CArcade arcade, int stageNo) {
        // Slots are the grid's children, named by stage number. FindChild gives null when no slot
        // has that number, and Click would then fail on it.
        return arcade.SlotGridParent.transform.FindChild(stageNo.ToString());
    }

    public static void Click(CArcade arcade, int stageNo) {
        Slot(arcade, stageNo).FindChild("Back").gameObject.SendMessage("OnClick");
    }

    // A slot as shown: its labels, flag and face, stars, and whether it is locked and selected.
    public static string Describe(Transform slot) {
        // The text runs: the name and a colon, then the three labels and two sprite names each
        // followed by a comma, then one mark per star.
        string text = slot.name + ":";
        foreach (string child in new[] { "Nation", "No", "Score" })
            text += " " + slot.FindChild(child).GetComponent<UILabel>().text + ",";
        foreach (string child in new[] { "Flag", "Pattern/Face" })
            text += " " + slot.FindChild(child).GetComponent<UISprite>().spriteName + ",";
        text += " ";
        // Each star gives * when it is active and - when it is not, so **- means stars 1 and 2 are
        // showing.
        for (int i = 1; i <= 3; i++)
            text += slot.FindChild("Star" + i).gameObject.activeSelf ? "*" : "-";
        if (slot.FindChild("Lock").gameObject.activeSelf)
            text += ", locked";
        // "disabled" comes only from the Back button's enabled flag, independently of the Lock
        // child.
        if (!slot.FindChild("Back").GetComponent<UIButton>().isEnabled)
            text += ", disabled";
        // The slot's UIToggle value marks the selected stage.
        return text + (slot.GetComponent<UIToggle>().value ? ", selected" : string.Empty);
    }

    static void PrintArcade(CArcade arcade) {
        // This walks the grid's children in the order they were parented, over a copy of the list.
        foreach (Transform slot in arcade.SlotGridParent.transform)
            Console.WriteLine(Describe(slot));
        Console.WriteLine("scroll bar at {0}", arcade.SlotScrollBar.value);
    }

    /// <summary>
    /// Setting transform.parent adds the child to the parent's children, which is where FindChild
    /// and enumeration look.
    /// </summary>
    static GameObject Child(GameObject parent, string name) {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    // The arcade screen, with its slot prefab.
    public static CArcade BuildArcade() {
        // The slot prefab carries every child name that Describe and Click look up. It is not
        // parented to the screen, so it is not one of the grid's slots.
        GameObject slot = new GameObject("Slot");
        slot.AddComponent<UIToggle>();
        foreach (string name in new[] { "Nation", "No", "Score" })
            Child(slot, name).AddComponent<UILabel>();
        for (int i = 1; i <= 3; i++) {
            GameObject star = Child(slot, "Star" + i);
            // Stars start hidden and scale from zero to the default of one. UIPlayTween.Play(true)
            // sets (1, 1, 1) and Play(false) sets (0, 0, 0).
            star.AddComponent<TweenScale>().from = Vector3.zero;
            star.AddComponent<UIPlayTween>();
            star.SetActive(false);
        }
        Child(slot, "Lock");
        Child(slot, "Back").AddComponent<UIButton>();
        Child(slot, "Flag").AddComponent<UISprite>();
        Child(Child(slot, "Pattern"), "Face").AddComponent<UISprite>();

        GameObject screen = new GameObject("ArcadeScene");
        CArcade arcade = screen.AddComponent<CArcade>();
        arcade.SlotPrefab = slot;
        // Slot and PrintArcade look for the slots under this grid.
        arcade.SlotGridParent = Child(screen, "Grid").AddComponent<UIGrid>();
        arcade.SlotScrollBar = Child(screen, "ScrollBar").AddComponent<UIScrollBar>();
        arcade.showStarInterval = 0.3f;
        arcade.ClearStageClip = new AudioClip { name = "clear" };
        return arcade;
    }

    // The game scene's pitch: two teams, the ball, the dispatcher and a goal box for each side's net.
    public static NewGoalBox[] BuildPitch() {
        CSoccerTeam[] teams = new CSoccerTeam[2];
        for (int i = 0; i < 2; i++) {
            teams[i] = new GameObject("Team" + i).AddComponent<CSoccerTeam>();
            // The colour comes from the index: team 0 is Red and team 1 is Blue, matching the team
            // index of the stats.
            teams[i].Color = (CSoccerTeam.SoccerColor)i;
        }
        // _team is indexed by colour value, so _team[1] is the Blue team.
        new GameObject("Pitch").AddComponent<CSoccerPitch>()._team = teams;
        GameObject ball = new GameObject("Ball") { tag = "Ball" };
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<Collider>();
        ball.AddComponent<CSoccerBall>();
        new GameObject("Dispatcher").AddComponent<CDispatcher>();
        NewGoalBox[] goalBoxes = new NewGoalBox[2];
        for (int i = 0; i < 2; i++) {
            // Each goal box is tagged with its team's colour name, Red or Blue. That is the string
            // CSoccerTeam.MessageHandler compares with Color.ToString().
            goalBoxes[i] = new GameObject("GoalBox" + i) { tag = teams[i].Color.ToString() }.AddComponent<NewGoalBox>();
            goalBoxes[i].NetSound = new AudioClip { name = "net" };
        }
        return goalBoxes;
    }

    // A field player with a weapon, its bullet prefab and its fire effect.
    public static CWeapon BuildPlayer() {
        GameObject player = new GameObject("Player");
        player.AddComponent<CFieldPlayer>().BulletPosition = Child(player, "BulletPosition");
        // The bullet prefab stays outside the player; the pool makes its copies from it with
        // Instantiate.
        GameObject bullet = new GameObject("Bullet");
        Child(bullet, "Mesh");
        bullet.AddComponent<Rigidbody>();
        CWeapon weapon = player.AddComponent<CWeapon>();
        weapon.Bullet = bullet.AddComponent<CBullet>();
        // The Bolt is a child of the bullet, so each copy gets a Bolt of its own.
        weapon.Bullet.Bolt = Child(bullet, "Bolt").AddComponent<CBolt>();
        weapon.FxFirePrefab = new GameObject("FxFire").AddComponent<CParticleObject>();
        return weapon;
    }

    // An object whose two child parts, one triangle each, MeshMerge combines.
    public static MeshMerge BuildMerge() {
        GameObject merged = new GameObject("Merged");
        // The merged object's mesh starts empty, with no vertices or triangles.
        merged.AddComponent<MeshFilter>().mesh = new Mesh();
        merged.AddComponent<MeshRenderer>();
        merged.AddComponent<MeshCollider>();
        for (int i = 0; i < 2; i++) {
            GameObject part = Child(merged, "Part" + i);
            // Part 0 sits at the origin and part 1 at x = 2.
            part.transform.position = new Vector3(2f * i, 0f, 0f);
            // Each part has vertices (0,0,0), (0,0,1) and (1,1,1), with one triangle through them.
            part.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.forward, Vector3.one }, triangles = new[] { 0, 1, 2 } };
            part.AddComponent<MeshRenderer>().material = new Material { name = "Blank" };
        }
        return merged.AddComponent<MeshMerge>();
    }
}
