/*
 * Drives the rocket scene with key and mouse lines fed to the game and checks the built rocket,
 * launch, thrust, gravity, landing, the sun, the targeting node, breadcrumbs, camera and the red
 * planet. Every test first calls Deploy, which writes an autosave whose first line is the name
 * "Apollo" followed by the block lines, starts the workshop, presses Return, runs one more frame
 * and keeps the Rocketship's controller. Fly then launches and pins the rocket's position and
 * velocity so each check starts from known numbers, and Near accepts floats within 0.01.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SpaceTests : Play
{
    RocketController rocket;
    Rigidbody Body => rocket.GetComponent<Rigidbody>();

    // Builds the rocket in the workshop from its autosave and deploys it.
    void Deploy(params string[] blocks)
    {
        Start("workshop", new[] { "Apollo" }.Concat(blocks).ToArray());
        Run("Return", "");
        rocket = Find("Rocketship").GetComponent<RocketController>();
    }

    // Launches, then puts the rocket in flight at a point with a velocity; twice, so that no pull
    // felt elsewhere is still to come.
    void Fly(float x, float y, float vx, float vy)
    {
        Run("UpArrow", "");
        for (int i = 0; i < 2; i++)
        {
            Run("");
            // Set after each frame so the game's own motion in that frame is overwritten and the
            // next Run starts exactly here.
            rocket.transform.position = new Vector3(x, y, 0);
            Body.velocity = new Vector3(vx, vy, 0);
        }
    }

    static void Near(float expected, float actual) => Assert.InRange(actual, expected - 0.01f, expected + 0.01f);

    [Fact]
    public void DeployBuildsTheRocketOnEarthCentredWithItsMassAndSortsItsThrusters()
    {
        Deploy("0(HullCube);0,0!-1", "0(HullCube);1,0!-1", "1(LightHullCube);1,1!-1", "2(ThrusterCube);0,-0.5!2", "3(BursterCube);1.5,1!1");
        Assert.Null(Find("Controller"));
        Assert.Equal(Find("Earth").transform, rocket.transform.parent);
        // Hulls at x 0 and 1 are centred to local x -0.5 and 0.5, and the rocket stands 2.75 up at
        // x 40, the x the gravity and landing tests treat as Earth's centre.
        Assert.Equal(new Vector3(40, 2.75f, 0), rocket.transform.position);
        Assert.Equal(2.25f, Body.mass);
        Assert.Equal("Apollo", rocket.rocketName);
        float[] hullX = rocket.GetComponentsInChildren<Transform>().Where(t => t.name == "HullCube").Select(t => t.localPosition.x).ToArray();
        Assert.Equal(new[] { -0.5f, 0.5f }, hullX);
        Assert.Equal("ThrusterCube", Assert.Single(rocket.thrusterCubesDown).name);
        Assert.Equal("BursterCube", Assert.Single(rocket.bursterCubesLeft).name);
        Assert.Empty(rocket.thrusterCubesUp.Concat(rocket.bursterCubesUp));
    }

    [Theory]
    [InlineData(3, 2, 0.35f)]   // one column, raised rows
    [InlineData(-2, -1, 0.65f)] // wider than one, left of the centre, lowered rows
    public void DeployCentresTheHullAndSetsItOnTheGroundByVertOffset(int lowX, int lowY, float vertOffset)
    {
        // For lowX 3 this gives one column, x 3, with hulls at y 2 and 4; for lowX -2 it gives
        // columns -2 to 0 with rows -1 and 1.
        int highX = lowX == 3 ? 3 : 0;
        var blocks = Enumerable.Range(lowX, highX - lowX + 1).SelectMany(x => new[] { lowY, lowY + 2 }.Select(y => "0(HullCube);" + x + "," + y + "!-1"));
        Deploy(blocks.ToArray());
        Near(vertOffset, rocket.vertOffset);
        float[] hullX = rocket.GetComponentsInChildren<Transform>().Where(t => t.name == "HullCube").Select(t => t.localPosition.x).ToArray();
        // Centred means the outermost hull x values cancel, e.g. -1 and 1 for three columns, or 0
        // and 0 for one.
        Near(0, hullX.Min() + hullX.Max());
    }

    [Fact]
    public void UpOnTheGroundLaunchesAtTwoUnitsASecondWithGravityOn()
    {
        Deploy("0(HullCube);0,0!-1");
        Run("UpArrow", "");
        Assert.False(rocket.grounded);
        Assert.Equal(Find("Solar System").transform, rocket.transform.parent);
        Assert.True(rocket.GetComponent<GravityReceiver>().enabled);
        Near(0, Body.velocity.x);
        // The expected 1.98 is 0.02 below two units a second, the same amount the thrust checks
        // below expect to be lost per frame.
        Near(1.98f, Body.velocity.y);
        Assert.Equal(1, Heard("launch"));
    }

    [Fact]
    public void ThrustersPushWhileHeldBurstersOncePerPressAndOffCentreCubesTurn()
    {
        Deploy("0(HullCube);0,0!-1", "2(ThrusterCube);1,-0.5!0", "3(BursterCube);0,-0.5!2");
        Fly(80, 40, 0, 0);
        Run("UpArrow");
        GameObject exhaust = rocket.thrusterCubesUp[0].transform.GetChild(0).gameObject;
        Assert.True(exhaust.GetComponent<SpriteRenderer>().enabled);
        Assert.True(rocket.controlling);
        Run("");
        // The thruster at x 1 lies right of the hull at 0, off the centre, so a turn is expected,
        // here as a positive z spin.
        Assert.True(Body.angularVelocity.z > 0);
        Near(0.4f - 0.02f, Body.velocity.magnitude);
        Run("20");
        Assert.False(exhaust.GetComponent<SpriteRenderer>().enabled);

        Body.velocity = Vector3.zero;
        // After the velocity is zeroed, the burster fires once for the press, heard as a second
        // launch sound, leaving 10 less 0.02 for each of three frames; ten more frames give 10
        // less 13 × 0.02, so holding adds no further push.
        Run("3 DownArrow", "");
        Assert.Equal(2, Heard("launch"));
        Near(10 - 3 * 0.02f, Body.velocity.magnitude);
        Run("10");
        Near(10 - 13 * 0.02f, Body.velocity.magnitude);
    }

    [Theory]
    [InlineData(0, 3, 0, -0.12f)]        // inside minRange, straight above: full pull down
    [InlineData(2, 2, -0.06f, -0.06f)]   // inside minRange, up and right
    [InlineData(9.25f, 0, -0.06f, 0)]    // half-way from minRange to maxRange: half the pull
    [InlineData(0, -20, 0, 0)]           // beyond maxRange
    public void GravityPullsTowardTheBodiesFadingWithDistance(float dx, float dy, float pullX, float pullY)
    {
        Deploy("0(HullCube);0,0!-1");
        // Friction is off so that the change over one frame is the pull alone.
        rocket.friction = 0;
        Fly(40 + dx, dy, 0, 0);
        Run("");
        Vector3 before = Body.velocity;
        Run("");
        // Offsets are from x 40, and the pull points back toward that point, e.g. -0.06 on each
        // axis from (2,2).
        Near(pullX, Body.velocity.x - before.x);
        Near(pullY, Body.velocity.y - before.y);
    }

    [Theory]
    [InlineData(3.5f, -3, 42.75f, 270)]
    [InlineData(-3.5f, 3, 37.25f, 90)]
    public void TouchingAPlanetLandsOnItsSurfaceAtTheAngleItCameIn(float dx, float vx, float landedX, float rotation)
    {
        Deploy("0(HullCube);0,0!-1");
        Fly(40 + dx, 0, vx, 0);
        Run("30");
        Assert.True(rocket.grounded);
        Assert.Equal(Find("Earth").transform, rocket.transform.parent);
        Near(landedX, rocket.transform.position.x);
        Near(0, rocket.transform.position.y);
        Near(rotation, rocket.transform.eulerAngles.z);
        Assert.Equal(1, Heard("land"));

        Run("UpArrow", "");
        Assert.False(rocket.grounded);
        // Mathf.Round(dx / 3.5) is 1 or -1, so the relaunch moves at 1.98 away from Earth on the
        // side it landed, matching the 270 or 90 landing angle.
        Near(1.98f * Mathf.Round(dx / 3.5f), Body.velocity.x);
    }

    [Fact]
    public void TouchingTheSunExplodesTheRocket()
    {
        Deploy("0(HullCube);0,0!-1");
        // Starts at (0, 10.5) heading down at 2 a second, and the sun is expected to be reached
        // within the next run of "10".
        Fly(0, 10.5f, 0, -2);
        Run("10");
        Assert.Null(Find("Rocketship"));
        Assert.NotNull(Find("Explosion Prefab(Clone)"));
        Assert.Equal(1, Heard("explode"));
        Assert.Equal(1, Heard("lose"));
        Run("50");
        Assert.Null(Find("Explosion Prefab(Clone)"));
    }

    [Fact]
    public void TheTargetingNodeTogglesAndShowsValuesRelativeToAClickedBody()
    {
        Deploy("0(HullCube);0,0!-1");
        Run("I", "");
        Assert.Null(Find("Panel"));
        Assert.Equal(1, Heard("node off"));
        Run("I", "");
        Assert.Equal("No reference point set.", Text(Find("Coordinates")));
        Assert.Equal("Click an object to set.", Text(Find("Distance")));

        // Neither empty space at (60,30) nor the rocket's own position at (40,2.75) sets a
        // reference; only the later click at (40,0) selects Earth.
        Run("Mouse0 60,30", "", "Mouse0 40,2.75", "");
        Assert.Null(rocket.referencePoint);
        Run("Mouse0 40,0", "");
        Assert.Equal(Find("Earth").transform, rocket.referencePoint);
        Assert.Equal(2, Heard("node on"));
        Assert.Equal("Apollo", Text(Find("Name")));
        // The values are relative to Earth: the rocket stands 2.75 straight above it, at rest.
        Assert.Equal("X: 0.00, Y: 2.75", Text(Find("Coordinates")));
        Assert.Equal("Distance: 2.75", Text(Find("Distance")));
        Assert.Equal("Speed: 0.00", Text(Find("Speed")));
    }

    [Fact]
    public void BreadcrumbsFallEveryIntervalAndShowOnlyWithTheNodeOnAndAReference()
    {
        Deploy("0(HullCube);0,0!-1");
        Transform crumbs = Find("Breadcrumbs").transform;
        Run("50");
        Assert.Equal(2, crumbs.childCount);
        Assert.False(crumbs.GetChild(0).GetComponent<SpriteRenderer>().enabled);
        Run("Mouse0 40,0", "");
        Assert.True(crumbs.GetChild(0).GetComponent<SpriteRenderer>().enabled);
        Run("I", "");
        Assert.False(crumbs.GetChild(0).GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void TheCameraFollowsAndZoomsAndEscapeReturnsToTheWorkshop()
    {
        Deploy("0(HullCube);0,0!-1");
        Camera camera = Find("Follow Camera").GetComponent<Camera>();
        Assert.Equal(new Vector3(40, 2.75f, -50), camera.transform.position);
        Run("scroll 1");
        // One scroll up brings the orthographic size to 18; forty scrolls down stop at 100.
        Near(18, camera.orthographicSize);
        for (int i = 0; i < 40; i++)
        {
            Run("scroll -1");
        }
        Assert.Equal(100, camera.orthographicSize);

        Run("Escape", "");
        Assert.NotNull(Find("Tray"));
        Assert.NotNull(Find("HullCube"));
    }

    [Fact]
    public void TheRedPlanetTurnsOnItsHingeAndGetSnagGivesItsLastMove()
    {
        Deploy("0(HullCube);0,0!-1");
        Transform red = Find("RedPlanet").transform;
        float turned = Find("RedPlanet Hinge").transform.localEulerAngles.z;
        Run("50");
        // The hinge turns 3 degrees over "50"; GetSnag is then compared with the planet's move
        // over the single frame that follows.
        Near(3, Find("RedPlanet Hinge").transform.localEulerAngles.z - turned);
        Vector3 before = red.position;
        Run("");
        Vector3 snag = red.GetComponent<Planet>().GetSnag();
        Near(red.position.x - before.x, snag.x);
        Near(red.position.y - before.y, snag.y);
        Assert.True(snag.magnitude > 0);
    }
}
