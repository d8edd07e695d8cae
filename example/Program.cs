// Does the Unity engine's host part: builds the scene in code, runs frames, takes typed mouse
// input and shows the state as text.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Set by Build and read by Show; each Build replaces it, so Show reports the latest scene.
    /// </summary>
    static GameController game;

    /// <summary>
    /// Builds once, then runs each input line through Run until ReadLine returns null at the end of
    /// input.
    /// </summary>
    public static void Main()
    {
        Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// Clears the shared object list and rebuilds everything, replacing game, so each call starts
    /// over; the tests call it once per test.
    /// </summary>
    public static GameController Build()
    {
        Engine.NewScene();
        // Starts the pointer at the screen centre (400, 300); the camera test expects no scrolling
        // until the pointer is moved to an edge.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        // Half-turn about the y axis, given below only to the start position and the waypoint;
        // both spots keep the identity rotation.
        var turn = Quaternion.AngleAxis(180, new Vector3(0, 1, 0));
        var camera = Make("Main Camera", 0, 0);
        // Camera.main finds the camera by this tag; from z -10 its rays run along +z and meet the
        // z = 0 plane that Make puts every object on.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        // The controller sits on the camera, so game.transform is the camera's transform, whose x
        // Show prints.
        game = camera.AddComponent<GameController>();
        game.startPosition = Make("AntStartPosition", 0, 0);
        game.startPosition.transform.rotation = turn;
        var waypoint = Make("Waypoint", -9, 2);
        waypoint.transform.rotation = turn;
        // Spot2 at x -12 gets route [Waypoint, Spot2]; Spot1 at x -6 gets route [Spot1] and Spot2
        // as the next in line.
        var spot2 = Spot("Spot2", -12, null, waypoint);
        game.DummyAnts = new List<GameObject> { Spot("Spot1", -6, spot2), spot2 };
        game.Ants = Enumerable.Range(1, 3).Select(Ant).ToList();
        game.spavns = new[] { "klubnichka", "chernika", "cvetochek" }.SelectMany(type => new[] { Item(type), Item(type), Item(type) }).ToList();
        game.targets = new List<GameObject>();
        Make("Respawn", -15.5f, 0).tag = "Respawn";
        Make("Respawn", -9, 0).tag = "Respawn";
        // Icons start hidden; Show lists only the active ones, by name.
        game.klubnika = Hidden(Make("klubnika", 0, 0));
        game.chernika = Hidden(Make("chernika", 0, 0));
        game.cvetochek = Hidden(Make("cvetochek", 0, 0));
        return game;
    }

    /// <summary>
    /// With no parent, the local position is also the world position; under a parent, it is offset
    /// by the parent's position and turned by the parent's rotation.
    /// </summary>
    static GameObject Make(string name, float x, float y, GameObject parent = null)
    {
        var made = new GameObject(name);
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, 0);
        return made;
    }

    static GameObject Hidden(GameObject hidden)
    {
        hidden.SetActive(false);
        return hidden;
    }

    /// <summary>
    /// The spot carries an AntController whose route is the given waypoints followed by the spot
    /// itself.
    /// </summary>
    static GameObject Spot(string name, float x, GameObject nextDummyInLine, params GameObject[] way)
    {
        var spot = Make(name, x, 0);
        var marker = spot.AddComponent<AntController>();
        marker.route = way.Append(spot).ToList();
        marker.nextDummyInLine = nextDummyInLine;
        return spot;
    }

    static GameObject Ant(int number)
    {
        var ant = Make("Ant" + number, 0, 0);
        var controller = ant.AddComponent<AntController>();
        controller.MovingSpeed = 5;
        controller.CargoMovingSpeed = 3;
        controller.CargoMovingPoints = new List<GameObject> { Make("CargoPoint1", 0, 1.5f, ant), Make("CargoPoint2", 3, 0, ant) };
        ant.AddComponent<Animator>();
        // The Sphere child at local (-2, 0) holds the detector and a 1.5 collider; for an
        // unrotated ant resting at x -12, it lands at -14.
        var sphere = Make("Sphere", -2, 0, ant);
        sphere.AddComponent<SphereCollisionDetector>();
        sphere.AddComponent<CircleCollider2D>().radius = 1.5f;
        return Hidden(ant);
    }

    static GameObject Item(string type)
    {
        var item = Make(type, 0, 0);
        var cargo = item.AddComponent<CargoController>();
        cargo.type = type;
        cargo.isMoved = false;
        item.AddComponent<CircleCollider2D>().radius = 0.5f;
        return Hidden(item);
    }

    /// <summary>
    /// Blank lines and unknown words print the command list; a missing or unparsable number throws
    /// out of Run, since float.Parse uses the current culture.
    /// </summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "mouse":
            case "click":
                // mouse only moves the pointer and runs no frame; click also presses and runs one
                // frame, and Engine.Frame then clears the press, so a click counts once.
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                Input.pressed = words[0] == "click";
                if (Input.pressed)
                {
                    Engine.Frame();
                }
                break;
            case "wait":
                // Seconds become frames at the fixed 0.02 s step: wait 3 gives 150 frames and wait
                // 0.1 gives 5, while zero or negative runs none.
                for (var frames = Math.Round(float.Parse(words[1]) / Time.deltaTime); frames > 0; frames--)
                {
                    Engine.Frame();
                }
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("commands: mouse X Y, click X Y, wait S, show");
                break;
        }
    }

    static string Show()
    {
        var icons = new[] { game.klubnika, game.chernika, game.cvetochek }.Where(icon => icon.activeSelf).Select(icon => icon.name);
        var text = $"camera x {game.transform.position.x:F1}, tries {game.tries}, time left {game.wishCounter:F1}, wish {game.queenWishType ?? "none"}, icon {string.Join(" ", icons.DefaultIfEmpty("none"))}\n";
        foreach (var item in game.targets)
        {
            text += $"item {item.name} at {item.transform.position}, {(item.GetComponent<CargoController>().isMoved ? "carried" : "free")}\n";
        }
        foreach (var ant in game.Ants)
        {
            var controller = ant.GetComponent<AntController>();
            // An inactive ant is away; an active one is walking while its Animator flag
            // isGoingToPosition is set, and resting otherwise.
            var state = !ant.activeSelf ? "away" : ant.GetComponent<Animator>().GetBool("isGoingToPosition") ? "walking" : "resting";
            text += $"ant {ant.name} at {ant.transform.position}, {state}{(controller.Cargo ? ", carrying " + controller.Cargo.name : "")}\n";
        }
        foreach (var spot in game.DummyAnts)
        {
            text += $"spot {spot.name} {(spot.activeSelf ? "shown" : "hidden")}\n";
        }
        return text;
    }
}
