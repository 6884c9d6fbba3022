// Level "Main", built in code as the game's scene would hold it: the camera, the player with its parts,
// the shadow, the start and menu buttons, and the obstacles that move left toward the player in turn.
using UnityEngine;
using UnitySampleAssets._2D;

public static class MainLevel
{
    // The obstacles' speed, in units a second: 0.1 a frame.
    const float speed = 5f;

    public static void Register()
    {
        // Made before the level loads, so that the load leaves them out of the level, as prefab assets are.
        GameObject explosion = new GameObject("explosion"), twentyFive = new GameObject("TwentyFive"),
            fifteen = new GameObject("Fifteen"), splash = new GameObject("splash"),
            blowhole = new GameObject("Blowhole"), laser = new GameObject("laser");
        Application.RegisterLevel("Main", () => Build(explosion, twentyFive, fifteen, splash, blowhole, laser));
    }

    static void Build(GameObject explosion, GameObject twentyFive, GameObject fifteen, GameObject splash, GameObject blowhole, GameObject laser)
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.orthographicSize = 6f;

        var player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(-8f, 0f, 0f);
        player.AddComponent<Collider2D>();
        // With this mass the jump force of 400 lifts the player about 6 units, the height that the
        // character's comments use.
        player.AddComponent<Rigidbody2D>().mass = 0.3f;
        player.AddComponent<AudioSource>();
        var character = player.AddComponent<PlatformerCharacter2D>();
        player.AddComponent<Platformer2DUserControl>();
        Part(player, "GravityCheck");
        var body = Part(player, "Body");
        body.AddComponent<SpriteRenderer>().sprite = character.whale = new Sprite { name = "whale" };
        body.AddComponent<Animator>();
        Part(player, "Shark").AddComponent<Animator>().enabled = false;
        Part(player, "Squid").AddComponent<Animator>().enabled = false;
        character.RocketPack = Part(player, "RocketPack");
        character.RocketPack.AddComponent<SpriteRenderer>();
        character.seagull = new Sprite { name = "seagull" };
        character.laserShark = new Sprite { name = "laserShark" };
        character.squid = new Sprite { name = "squid" };
        character.mainCamera = camera;
        character.shadow = new GameObject("Shadow");
        character.shadow.transform.position = new Vector3(-8f, -0.5f, 1f);
        character.splash = splash;
        character.Blowhole = blowhole;
        character.laser = laser;

        // Below the water, where nothing moving passes.
        Button("Start", -6f).AddComponent<StartScript>();
        Button("Whale", -2f).AddComponent<MenuRestarter>().character = 0;
        Button("Restart", 2f).AddComponent<MenuRestarter>().character = -1;
        Button("LaserShark", 6f).AddComponent<MenuRestarter>().character = 2;

        Obstacle("StartBoat", 0f, 0f, 2f).AddComponent<StartBroatCollision>().explosion = explosion;
        var boat = Obstacle("Boat", 12f, 0f, 2f).AddComponent<BroatCollision>();
        boat.explosion = explosion;
        boat.TwentyFive = twentyFive;
        var biggerBoat = Obstacle("BiggerBoat", 24f, 0f, 3f).AddComponent<BiggerBroatCollision>();
        biggerBoat.explosion = explosion;
        biggerBoat.Fifteen = fifteen;
        Obstacle("Chest", 36f, 0f, 1.5f).AddComponent<ChestCollision>().explosion = explosion;
        Obstacle("Gull", 48f, 3f, 1f).AddComponent<GullCollision>().explosion = explosion;
        Obstacle("Restarter", 60f, 0f, 1f).AddComponent<Restarter>();
    }

    // A child at the player's own position.
    static GameObject Part(GameObject player, string name)
    {
        var part = new GameObject(name);
        part.transform.parent = player.transform;
        return part;
    }

    static GameObject Button(string name, float x)
    {
        var button = new GameObject(name);
        button.transform.position = new Vector3(x, -4.5f, 0f);
        button.AddComponent<Collider2D>().size = new Vector2(2f, 1f);
        return button;
    }

    static GameObject Obstacle(string name, float x, float y, float width)
    {
        var obstacle = new GameObject(name);
        obstacle.transform.position = new Vector3(x, y, 0f);
        obstacle.AddComponent<Collider2D>().size = new Vector2(width, 1f);
        var body = obstacle.AddComponent<Rigidbody2D>();
        body.gravityScale = 0f;
        body.velocity = new Vector2(-speed, 0f);
        return obstacle;
    }
}
