/*
 * Covers firing bullets and effects from object pools, mesh merging, goal detection in the soccer
 * pitch, and the tutorial step record. Fire uses one fixed set of arguments, so the tests can read
 * the configured values back from the bullet. Pools are found by prefab in CObjectPool.Pools.
 * Program.Frames moves time forward so that timers run out and spawned objects go back to their
 * pool's Free list.
 */
using TalsaVan;
using UnityEngine;
using Xunit;

public class GameSceneTests {
    /// <summary>
    /// Fires from (1,2,3) along forward with tag "Red". The CWeaponInfo values are read back from
    /// the bullet as Life, Speed, ScaleTime, StunForce and StunRange.
    /// </summary>
    static CBullet Fire(CWeapon weapon) {
        weapon.Fire(weapon.GetComponent<CFieldPlayer>(), new Vector3(1f, 2f, 3f), Vector3.forward, 0.5f, "Red", weapon.transform, null,
            new CWeaponInfo { bulletlife = 1f, bulletSpeed = 10f, bulletScaleTime = 0.5f, bulletStunForce = 2f, bulletStunRange = 3f });
        // Takes the first spawned bullet, so the tests expect the pool to have none spawned before
        // this call.
        return (CBullet)CObjectPool.Pools[weapon.Bullet].Spawned[0];
    }

    [Fact]
    public void FireSpawnsAConfiguredMovingBulletAndItsEffect() {
        CWeapon weapon = Program.BuildPlayer();
        weapon.Init();
        weapon.gameObject.SendMessage("Start");
        CBullet bullet = Fire(weapon);

        // The tag is expected on both the bullet and its Mesh child, with layer 8.
        Assert.Equal(new object[] { new Vector3(1f, 2f, 3f), "Red", "Red", 8, weapon }, new object[] { bullet.transform.position, bullet.tag, bullet.transform.FindChild("Mesh").tag, bullet.gameObject.layer, bullet.Weapon });
        Assert.Equal(new[] { 1f, 10f, 0.5f, 2f, 3f }, new[] { bullet.Life, bullet.Speed, bullet.ScaleTime, bullet.StunForce, bullet.StunRange });
        // With speed 10, the velocity is expected to be (0,0,7.5) along forward.
        Assert.Equal(new Vector3(0f, 0f, 7.5f), bullet.rigidbody.velocity);
        // The bolt is expected to run from the player's BulletPosition to the bullet itself.
        Assert.Equal(new object[] { bullet.transform.FindChild("Bolt").GetComponent<CBolt>(), weapon.GetComponent<CFieldPlayer>().BulletPosition, bullet.gameObject },
            new object[] { bullet.Bolt, bullet.Bolt.StartObject, bullet.Bolt.TargetObject });
        CParticleObject effect = (CParticleObject)CObjectPool.Pools[weapon.FxFirePrefab].Spawned[0];
        Assert.True(effect.IsPlaying);

        // After 60 frames, the effect and the bullet are expected to be stopped, inactive and back
        // in their pools, with free counts of 3 and 5.
        Program.Frames(60);
        Assert.False(effect.IsPlaying || effect.gameObject.activeSelf || bullet.gameObject.activeSelf);
        Assert.Equal(new[] { 3, 5 }, new[] { CObjectPool.Pools[weapon.FxFirePrefab].Free.Count, CObjectPool.Pools[weapon.Bullet].Free.Count });
    }

    [Fact]
    public void AReusedBulletKeepsItsStunForceAndAKinematicAttachedOneIsParented() {
        CWeapon weapon = Program.BuildPlayer();
        // A kinematic bullet is expected to get zero velocity, and IsAttach parents it to the
        // weapon's transform.
        weapon.Bullet.rigidbody.isKinematic = true;
        weapon.Bullet.IsAttach = true;
        CBullet first = Fire(weapon);
        Assert.Equal(Vector3.zero, first.rigidbody.velocity);
        Assert.Same(weapon.transform, first.transform.parent);

        Program.Frames(60);
        // The next shot is expected to reuse the same pooled instance, which keeps StunForce 2.
        Assert.Same(first, Fire(weapon));
        Assert.Equal(2f, first.StunForce);
    }

    [Fact]
    public void MeshMergeCombinesThePartsIntoItsOwnMesh() {
        MeshMerge merge = Program.BuildMerge();
        // The merge sits at x=1, and the two parts' vertices are expected at x -1..0 and 1..2. The
        // triangles index them 0–5 in order, and the collider shares the new mesh.
        merge.transform.position = new Vector3(1f, 0f, 0f);
        merge.gameObject.SendMessage("Start");
        Mesh mesh = merge.GetComponent<MeshFilter>().mesh;
        Assert.Equal(new[] { new Vector3(-1f, 0f, 0f), new Vector3(-1f, 0f, 1f), new Vector3(0f, 1f, 1f), new Vector3(1f, 0f, 0f), new Vector3(1f, 0f, 1f), new Vector3(2f, 1f, 1f) }, mesh.vertices);
        Assert.Equal("Blank", merge.renderer.sharedMaterial.name);
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, mesh.triangles);
        Assert.Same(mesh, merge.GetComponent<MeshCollider>().sharedMesh);
        // Only the merge object stays active; both parts are expected to be switched off.
        Assert.Equal(new[] { true, false, false }, new[] { merge.gameObject.activeSelf, merge.transform.FindChild("Part0").gameObject.activeSelf, merge.transform.FindChild("Part1").gameObject.activeSelf });
    }

    [Fact]
    public void BallInANetScoresOnceSlowsAndStopsTheBall() {
        NewGoalBox[] goalBoxes = Program.BuildPitch();
        CSoccerPitch pitch = CSceneSingleton<CSoccerPitch>.Instance;
        Rigidbody ball = CSceneSingleton<CSoccerBall>.Instance.rigidbody;
        int sounds = CSingleton<CAudioMgr>.Instance.Source.played.Count;
        ball.velocity = new Vector3(0f, 6f, 8f);
        pitch.GameOn = true;
        // A collider that is not the ball must leave the game running.
        goalBoxes[0].gameObject.SendMessage("OnTriggerEnter", new GameObject("Player").AddComponent<Collider>());
        Assert.True(pitch.GameOn);

        goalBoxes[0].gameObject.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        // The ball enters both boxes, but only one goal is expected to count: one net sound, from
        // box 0, and scores [0,1]. The speed falls from |(0,6,8)| = 10 to 4.
        goalBoxes[1].gameObject.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        Assert.False(pitch.GameOn);
        Assert.Equal(4f, ball.velocity.magnitude, 4);
        Assert.Equal(new object[] { sounds + 1, goalBoxes[0].NetSound }, new object[] { CSingleton<CAudioMgr>.Instance.Source.played.Count, CSingleton<CAudioMgr>.Instance.Source.played[sounds] });
        Assert.Equal(new[] { 0, 1 }, new[] { pitch._team[0].Score, pitch._team[1].Score });

        // The ball is still moving after 84 frames and is expected to have stopped two frames
        // later.
        Program.Frames(84);
        Assert.NotEqual(Vector3.zero, ball.velocity);
        Program.Frames(2);
        Assert.Equal(Vector3.zero, ball.velocity);
    }

    [Fact]
    public void TutorialStepHoldsItsData() {
        CTutorial step = new CTutorial(TutorialType.Focus, "ArcadeStageComment", 1.5f);
        // The step type Focus is expected to cast to 1.
        Assert.Equal(new object[] { 1, "ArcadeStageComment", 1.5f }, new object[] { (int)step.type, step.key, step.duration });
    }
}
