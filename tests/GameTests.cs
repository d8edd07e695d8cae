/*
 * Drives the scene as the console host does: each test builds it afresh, feeds command lines to
 * Program.Run or calls Engine.Frame directly, then checks the controller's fields and the objects'
 * positions and active flags. The scene and the stored controller are static, so the tests rely on
 * xUnit running one class's tests one after another. While the camera stays at x 0, a click maps
 * to world x (x - 400) / 20, so 160 hits Spot2 at -12, 280 hits Spot1 at -6, 400 hits the start at
 * 0 and 600 hits empty ground at 10.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// xUnit creates a new instance per test, so each test starts from a freshly built scene.
    /// </summary>
    readonly GameController game = Program.Build();

    static void Run(params string[] lines)
    {
        foreach (var line in lines)
        {
            Program.Run(line);
        }
    }

    AntController Ant(int index) => game.Ants[index].GetComponent<AntController>();

    /// <summary>
    /// Waits five frames, moves every item far off to x 30, sends an ant to each clicked spot and
    /// lets it arrive, then puts the first item on the respawn point at -15.5 and returns it.
    /// </summary>
    GameObject LineUp(params string[] spotPixels)
    {
        Run("wait 0.1");
        foreach (var item in game.targets)
        {
            item.transform.position = new Vector3(30, 0, 0);
        }
        foreach (var x in spotPixels)
        {
            Run($"click {x} 300", "wait 3");
        }
        // Ant 0 rests unrotated at -12, so its Sphere is at -14, 1.5 from this item and closer
        // than the two radii, 1.5 + 0.5.
        game.targets[0].transform.position = new Vector3(-15.5f, 0, 0);
        return game.targets[0];
    }

    [Fact]
    public void FirstWishCostsATryAndNamesATypeInPlay()
    {
        Run("wait 2.1");
        Assert.Equal(2, game.tries);
        Assert.Contains(game.queenWishType, game.targets.Select(item => item.GetComponent<CargoController>().type));
        // Pairs each type with its icon in order, so only the wished type's icon may be shown.
        Assert.Equal(new[] { "klubnichka", "chernika", "cvetochek" }.Select(type => type == game.queenWishType), new[] { game.klubnika, game.chernika, game.cvetochek }.Select(icon => icon.activeSelf));
        Assert.InRange(game.wishCounter, 29.5f, 30);
    }

    [Fact]
    public void ThreeItemsStandAtRespawnPoints()
    {
        Run("wait 0.1");
        Assert.Equal(3, game.targets.Count(item => item.activeSelf && game.spavnpoints.Any(point => point.transform.position == item.transform.position)));
    }

    [Fact]
    public void CameraScrollsAtTheEdgesUpToItsBounds()
    {
        Run("wait 1");
        Assert.Equal(0, game.transform.position.x);
        Run("mouse 10 300", "wait 5");
        // Pointer x 10 and 790 lie at the left and right screen edges; the ranges expect the
        // camera to have stopped near -33.1 and near 11.6.
        Assert.InRange(game.transform.position.x, -33.21f, -33);
        Run("mouse 790 300", "wait 6");
        Assert.InRange(game.transform.position.x, 11.5f, 11.71f);
    }

    [Fact]
    public void ClickedSpotGetsAnAntThatRestsOnItWithItsTurn()
    {
        Run("click 160 300", "wait 3");
        var spot2 = game.DummyAnts[1];
        Assert.Equal(spot2.transform.position, game.Ants[0].transform.position);
        Assert.Equal(spot2.transform.rotation, game.Ants[0].transform.rotation);
        Assert.False(game.Ants[0].GetComponent<Animator>().GetBool("isGoingToPosition"));
        Assert.False(spot2.activeSelf);
    }

    [Fact]
    public void RecalledAntWalksBackFacingItsWayAndLeavesPlay()
    {
        var ant = game.Ants[0];
        // The second click at 160 hits the ant now resting on Spot2; facing +x means its local x
        // axis points back toward the start at x 0.
        Run("click 160 300", "wait 3", "click 160 300", "wait 0.2");
        Assert.True(Ant(0).isGoingToPosition);
        Assert.True((ant.transform.rotation * new Vector3(1, 0, 0)).x > 0.99f);
        Run("wait 3");
        Assert.False(ant.activeSelf);
        Assert.Equal(game.startPosition.transform.position, ant.transform.position);
        Run("click 280 300");
        Assert.True(ant.activeSelf);
    }

    [Fact]
    public void ItemPassesFromTheAntOnSpot2ToTheAntOnSpot1()
    {
        var item = LineUp("160", "280");
        Run("wait 0.1");
        Assert.Same(item, Ant(0).Cargo);
        Run("wait 2.5");
        Assert.Null(Ant(0).Cargo);
        Assert.Same(item, Ant(1).Cargo);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DeliveredItemLeavesPlayAndOnlyTheWishedTypeRenewsTheWish(bool wished)
    {
        var item = LineUp("160", "280");
        var type = item.GetComponent<CargoController>().type;
        var other = type == "chernika" ? "cvetochek" : "chernika";
        game.queenWishType = wished ? type : other;
        Run("wait 4");
        // Runs single frames, at most 50 more, until the item leaves play.
        for (var frame = 0; frame < 50 && item.activeSelf; frame++)
        {
            Engine.Frame();
        }
        Assert.False(item.activeSelf);
        Assert.Equal(new Vector3(-3, 0, 0), item.transform.position);
        Assert.DoesNotContain(item, game.targets);
        Assert.Equal(2, game.tries);
        Assert.Equal(wished, game.wishCounter == 30);
        if (!wished)
        {
            Assert.Equal(other, game.queenWishType);
        }
        Engine.Frame();
        Assert.Equal(3, game.targets.Count);
    }

    [Fact]
    public void ClickOnEmptyGroundChangesNothing()
    {
        Run("click 600 300", "wait 1");
        Assert.All(game.Ants, ant => Assert.False(ant.activeSelf));
        Assert.All(game.DummyAnts, spot => Assert.True(spot.activeSelf));
    }

    [Fact]
    public void ClickOnAnAntAwayOrWalkingOrOnASpotWithNoAntLeftThrowsNothing()
    {
        var log = new StringWriter();
        // Redirects the process-wide error stream, where Engine.Call writes exceptions thrown
        // inside behaviours.
        Console.SetError(log);
        // No waits come between the clicks, so each click runs one frame and ant 0 is still
        // walking at the end.
        Run("click 400 300", "click 160 300", "click 400 300", "click 280 300", "click 160 300", "click 160 300");
        Assert.DoesNotContain("Exception", log.ToString());
        Assert.True(Ant(0).isGoingToPosition);
    }

    [Fact]
    public void AntOnSpot1StaysWhileASettledAntRestsOnSpot2()
    {
        // The second click at 280 hits the ant resting on Spot1 while ant 0 rests on Spot2.
        Run("click 160 300", "wait 3", "click 280 300", "wait 2", "click 280 300", "wait 1");
        Assert.False(Ant(1).isGoingToPosition);
        Assert.Equal(new Vector3(-6, 0, 0), game.Ants[1].transform.position);
    }

    [Fact]
    public void WalkingAntPicksNothingUp()
    {
        var item = LineUp();
        Run("click 160 300", "wait 2");
        // Find skips the Spheres of hidden ants, because activeInHierarchy checks the parent, so
        // this is ant 0's Sphere.
        item.transform.position = GameObject.Find("Sphere").transform.position;
        Run("wait 0.1");
        Assert.Null(Ant(0).Cargo);
        Assert.False(item.GetComponent<CargoController>().isMoved);
    }

    [Fact]
    public void ItemSetDownFarFromTheAnthillStaysInPlay()
    {
        var item = LineUp("160");
        Run("wait 3");
        // With only Spot2 manned, the item ends at x -9, away from the -3 where the delivery test
        // expects delivered items.
        Assert.Equal(new Vector3(-9, 0, 0), item.transform.position);
        Assert.True(item.activeSelf && game.targets.Contains(item));
        Assert.False(item.GetComponent<CargoController>().isMoved);
    }
}
